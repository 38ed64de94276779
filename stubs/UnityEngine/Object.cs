// Stand-in for Unity's UnityEngine.Object and ScriptableObject: names, Unity's null (a destroyed
// object compares equal to null and is false as a bool), Instantiate, Destroy and the Find family
// over the objects of the running scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public string name { get; set; } = "";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed, bNull = b is null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o._destroyed;

        /// <summary>
        /// Copies the whole GameObject of the original with its components' serialized fields and
        /// its children; references inside the copied hierarchy point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, null, map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }

            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag };
            copy.transform.SetParent(parent, false);
            // The copy is built inactive, so no message runs before its fields are set.
            copy._activeSelf = parent != null && source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.Components.Skip(1))
            {
                map[component] = copy.Attach(component.GetType());
            }

            foreach (var child in source.transform.Children)
            {
                Clone(child.gameObject, copy.transform, map);
            }

            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        var value = field.GetValue(from);
                        field.SetValue(to, value is Object o && map.TryGetValue(o, out var copy) ? copy : value);
                    }
                }
            }
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.Destroy(gameObject);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>(false).FirstOrDefault();

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            Engine.Objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.Components.OfType<T>()).ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
