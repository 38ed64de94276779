// Stand-in for Unity's GameObject: components, a tag, its own and its hierarchy's activation (each
// change sends Awake, OnEnable and OnDisable as Unity does) and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool _activeSelf = true;

        /// <summary>
        /// Built in the running scene, active; a RectTransform among the types replaces the Transform.
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Engine.Objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }

            var wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.Activate(this, !wasActive);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds a missing required component first; on an active object the new one wakes at once.
        /// </summary>
        public Component AddComponent(Type type) => AddComponent(type, Array.Empty<object>());

        /// <summary>
        /// The serialized fields, name and value pairs, are set before the component wakes.
        /// </summary>
        internal Component AddComponent(Type type, object[] fields)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }

            var component = Attach(type);
            Engine.Fill(component, fields);
            if (activeInHierarchy)
            {
                Engine.Enable(component);
            }

            return component;
        }

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

        public bool TryGetComponent(Type type, out Component component) => (component = GetComponent(type)) != null;

        /// <summary>
        /// Calls the named method on every component of this object, as the trigger messages come.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in Components.ToArray())
            {
                Engine.Send(component, methodName, value);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }
}
