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

        /// <summary>
        /// Copies the serialized fields, public or [SerializeField], of a component or of a
        /// serializable value.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(to, Copy(field.GetValue(from), map));
                    }
                }
            }
        }

        /// <summary>
        /// Objects inside the copied hierarchy map to their copies; arrays and [Serializable]
        /// classes are copied in depth, as Unity serializes them, so no runtime listener is shared.
        /// </summary>
        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var copy) ? copy : o;
            }

            if (value is Array array)
            {
                var copies = (Array)array.Clone();
                for (var i = 0; i < array.Length; i++)
                {
                    copies.SetValue(Copy(array.GetValue(i), map), i);
                }

                return copies;
            }

            var type = value?.GetType();
            if (type == null || type.IsValueType || type == typeof(string) || !type.IsDefined(typeof(SerializableAttribute), false))
            {
                return value;
            }

            var result = Activator.CreateInstance(type, true);
            CopyFields(value, result, map);
            return result;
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
