// Stand-in for Unity's Component, MonoBehaviour, Transform and RectTransform. The hierarchy carries
// translation only: a child's world position is its parent's plus its local position.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool _awake, _started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        /// <summary>
        /// This object first, then its children depth first; active objects only.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Subtree(transform).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.Components.OfType<T>()).ToArray();

        /// <summary>
        /// This object first, then each parent up to the root; active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var component = t.gameObject.activeInHierarchy ? t.gameObject.Components.OfType<T>().FirstOrDefault() : default;
                if (component != null)
                {
                    return component;
                }
            }

            return default;
        }

        public bool CompareTag(string tag) => gameObject.tag == tag;

        private static IEnumerable<GameObject> Subtree(Transform root) => new[] { root.gameObject }.Concat(root.Children.SelectMany(Subtree));
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Made on demand by UniTask's GetCancellationTokenOnDestroy; cancelled when destroyed.
        /// </summary>
        internal CancellationTokenSource _destroyCancellation;
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => _parent;

        public Transform root => _parent == null ? this : _parent.root;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        /// <summary>
        /// Moving under another parent may change whether the object is active in the hierarchy,
        /// which sends OnEnable or OnDisable.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var world = position;
            var wasActive = gameObject.activeInHierarchy;
            _parent?.Children.Remove(this);
            _parent = parent;
            parent?.Children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }

            if (wasActive != gameObject.activeInHierarchy)
            {
                Engine.Activate(gameObject, !wasActive);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
    }
}
