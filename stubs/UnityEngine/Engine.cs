// The host's part of the Unity stand-in: what the engine itself does to the project's code, shared
// by the tests and the example. It starts a run, steps frames (fixed steps with their physics,
// Start, Update, then the frame's async continuations), quits, and sets serialized fields by name
// as a scene load does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Func<bool>> Loop = new List<Func<bool>>();
        private static readonly List<Func<bool>> Joining = new List<Func<bool>>();
        private static double _fixedTime;

        /// <summary>
        /// Drops the last run's objects, time and waits, then calls the
        /// [RuntimeInitializeOnLoadMethod] methods of the scripts the caller is built with.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Start()
        {
            foreach (var gameObject in Objects)
            {
                gameObject._destroyed = true;
                gameObject.Components.ForEach(c => c._destroyed = true);
            }

            Objects.Clear();
            Loop.Clear();
            Joining.Clear();
            _fixedTime = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            SceneManager.Reset();

            var caller = Assembly.GetCallingAssembly();
            var scripts = caller.GetReferencedAssemblies().Select(Assembly.Load).Append(caller)
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(Engine).Assembly.GetName().Name));
            foreach (var method in scripts.SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(Members)))
            {
                if (method.IsStatic && method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                {
                    method.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// Runs frames of the given unscaled length. Time.deltaTime is the scaled length, and the
        /// fixed step inside FixedUpdate; a time scale of 0 holds fixed steps and waits.
        /// </summary>
        public static void Step(float seconds, int frames = 1)
        {
            for (var frame = 0; frame < frames; frame++)
            {
                SceneManager.LoadPending();
                Loop.AddRange(Joining);
                Joining.Clear();
                var scaled = seconds * Time.timeScale;
                foreach (var component in Active().Where(c => !c._started))
                {
                    component._started = true;
                    Send(component, "Start");
                }

                for (_fixedTime += scaled; _fixedTime >= Time.fixedDeltaTime; _fixedTime -= Time.fixedDeltaTime)
                {
                    Time.deltaTime = Time.fixedDeltaTime;
                    foreach (var component in Active())
                    {
                        Send(component, "FixedUpdate");
                    }

                    foreach (var body in Active().OfType<Rigidbody2D>())
                    {
                        body.Simulate(Time.fixedDeltaTime);
                    }
                }

                Time.deltaTime = scaled;
                foreach (var component in Active())
                {
                    Send(component, "Update");
                }

                for (int i = 0, count = Loop.Count; i < count; i++)
                {
                    if (!Loop[i]())
                    {
                        Loop[i] = null;
                    }
                }

                Loop.RemoveAll(item => item == null);
            }
        }

        /// <summary>
        /// Raises Application.quitting, then disables and destroys every object.
        /// </summary>
        public static void Quit()
        {
            Application.RaiseQuitting();
            DestroyAll();
        }

        /// <summary>
        /// Disables and destroys every object of the running scene.
        /// </summary>
        internal static void DestroyAll()
        {
            foreach (var gameObject in Objects.Where(g => g.transform.parent == null).ToArray())
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Sets a field by its name, private ones too, as a scene load does. An array is built
        /// element by element, a string sets an enum, and an anonymous object fills a serialized
        /// class field by field.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            var info = Field(target.GetType(), field);
            info.SetValue(target, Convert(value, info.FieldType));
        }

        /// <summary>
        /// Adds a component as a scene load does: its serialized fields, from name and value pairs,
        /// are set before it wakes.
        /// </summary>
        public static T Add<T>(GameObject gameObject, params object[] fields) where T : Component => (T)gameObject.AddComponent(typeof(T), fields);

        /// <summary>
        /// A new asset with its name and serialized fields from name, value pairs.
        /// </summary>
        public static T Asset<T>(string name = "", params object[] fields) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return Fill(asset, fields);
        }

        internal static T Fill<T>(T target, object[] fields)
        {
            for (var i = 0; i < fields.Length; i += 2)
            {
                Set(target, (string)fields[i], fields[i + 1]);
            }

            return target;
        }

        private static FieldInfo Field(Type type, string name) => type.GetField(name, Members) ?? Field(type.BaseType, name);

        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }

            if (type.IsEnum || type.IsPrimitive)
            {
                return type.IsEnum ? Enum.Parse(type, (string)value) : System.Convert.ChangeType(value, type);
            }

            if (type.IsArray)
            {
                var items = (Array)value;
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (var i = 0; i < items.Length; i++)
                {
                    array.SetValue(Convert(items.GetValue(i), type.GetElementType()), i);
                }

                return array;
            }

            var result = Activator.CreateInstance(type, true);
            foreach (var property in value.GetType().GetProperties())
            {
                Set(result, property.Name, property.GetValue(value));
            }

            return result;
        }

        /// <summary>
        /// Adds a wait that is called once a frame, from the next frame on, until it returns false.
        /// </summary>
        internal static void AddToLoop(Func<bool> item) => Joining.Add(item);

        private static IEnumerable<Component> Active() =>
            Objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.Components.ToArray()).Where(c => !c._destroyed);

        internal static void Send(Component component, string message, params object[] args)
        {
            var key = (component.GetType(), message);
            if (!Messages.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethod(message, Members & ~BindingFlags.Static);
                }

                Messages[key] = method;
            }

            try
            {
                method?.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException, component);
            }
        }

        /// <summary>
        /// Awake once, the first time the component is active, then OnEnable.
        /// </summary>
        internal static void Enable(Component component)
        {
            if (!component._awake)
            {
                component._awake = true;
                // The editor validates the saved scene before it is played.
                Send(component, "OnValidate");
                Send(component, "Awake");
            }

            Send(component, "OnEnable");
        }

        internal static void Activate(GameObject gameObject, bool active)
        {
            foreach (var component in gameObject.Components.ToArray())
            {
                if (gameObject.activeInHierarchy != active)
                {
                    return;
                }

                if (active)
                {
                    Enable(component);
                }
                else
                {
                    Send(component, "OnDisable");
                }
            }

            foreach (var child in gameObject.transform.Children.ToArray().Where(c => c.gameObject.activeSelf))
            {
                Activate(child.gameObject, active);
            }
        }

        internal static void Destroy(GameObject gameObject)
        {
            if (gameObject._destroyed)
            {
                return;
            }

            if (gameObject.activeInHierarchy)
            {
                gameObject._activeSelf = false;
                Activate(gameObject, false);
            }

            Release(gameObject);
            gameObject.transform.parent?.Children.Remove(gameObject.transform);
        }

        private static void Release(GameObject gameObject)
        {
            foreach (var child in gameObject.transform.Children.ToArray())
            {
                Release(child.gameObject);
            }

            foreach (var component in gameObject.Components)
            {
                if (component._awake)
                {
                    Send(component, "OnDestroy");
                }

                (component as MonoBehaviour)?._destroyCancellation?.Cancel();
                component._destroyed = true;
            }

            gameObject._destroyed = true;
            Objects.Remove(gameObject);
        }
    }
}
