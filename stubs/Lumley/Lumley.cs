// Stand-in for the Lumley toolkit: a service locator the host registers services in, an object
// pool, game events with their manager, and localization over a table the host gives.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Lumley.Toolbox
{
    public static class Toolbox
    {
        private static readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();

        public static T Get<T>() => (T)Services[typeof(T)];

        /// <summary>
        /// The host's part: the service that Get&lt;T&gt; hands out.
        /// </summary>
        public static void Register<T>(T service) => Services[typeof(T)] = service;
    }
}

namespace Lumley.Pooling
{
    /// <summary>
    /// Hands out an active instance of a prefab, a recycled one when there is one.
    /// </summary>
    public class PoolingManager
    {
        private readonly Dictionary<GameObject, Stack<GameObject>> _recycled = new Dictionary<GameObject, Stack<GameObject>>();

        public GameObject Create(GameObject prefab) => Create(prefab, null);

        public GameObject Create(GameObject prefab, Transform parent)
        {
            GameObject instance = null;
            while (!instance && _recycled.TryGetValue(prefab, out var recycled) && recycled.Count > 0)
            {
                instance = recycled.Pop();
            }

            instance = instance ? instance : Object.Instantiate(prefab);
            instance.transform.SetParent(parent, false);
            instance.SetActive(true);
            return instance;
        }

        public void Recycle(GameObject prefab, GameObject instance)
        {
            instance.SetActive(false);
            if (!_recycled.TryGetValue(prefab, out var recycled))
            {
                _recycled[prefab] = recycled = new Stack<GameObject>();
            }

            recycled.Push(instance);
        }
    }
}

namespace Lumley.Events
{
    public class GameEvent : ScriptableObject
    {
    }

    public interface IGameEventManager
    {
        void AddListener(Action<GameEvent> listener, GameEvent gameEvent);
        void RemoveListener(Action<GameEvent> listener, GameEvent gameEvent);
        void SendEvent(GameEvent gameEvent);
    }

    /// <summary>
    /// Calls the listeners of the event sent.
    /// </summary>
    public class GameEventManager : IGameEventManager
    {
        private readonly Dictionary<GameEvent, Action<GameEvent>> _listeners = new Dictionary<GameEvent, Action<GameEvent>>();

        public void AddListener(Action<GameEvent> listener, GameEvent gameEvent)
        {
            _listeners.TryGetValue(gameEvent, out var listeners);
            _listeners[gameEvent] = listeners + listener;
        }

        public void RemoveListener(Action<GameEvent> listener, GameEvent gameEvent)
        {
            if (_listeners.TryGetValue(gameEvent, out var listeners))
            {
                _listeners[gameEvent] = listeners - listener;
            }
        }

        public void SendEvent(GameEvent gameEvent)
        {
            if (_listeners.TryGetValue(gameEvent, out var listeners))
            {
                listeners?.Invoke(gameEvent);
            }
        }
    }
}

namespace Lumley.Localization
{
    [Serializable]
    public class LocalizedText
    {
        public string Key;
    }

    public class LocalizationManager
    {
        private readonly Dictionary<string, Dictionary<string, string>> _texts;
        private string _language;

        /// <summary>
        /// The host's part: the table, language to key to text, and the starting language.
        /// </summary>
        public LocalizationManager(Dictionary<string, Dictionary<string, string>> texts, string language)
        {
            _texts = texts;
            _language = language;
        }

        public void SetLanguage(string language) => _language = language;

        public string GetText(LocalizedText text) => _texts[_language][text.Key];
    }
}
