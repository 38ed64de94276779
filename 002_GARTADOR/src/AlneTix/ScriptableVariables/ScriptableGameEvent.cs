using System;
using UnityEngine;

namespace AlneTix.ScriptableVariables
{
    /// <summary>
    /// An event kept as an asset, so objects that share no reference meet through it.
    /// </summary>
    [CreateAssetMenu(fileName = "ScriptableGameEvent", menuName = "ScriptableObjects/ScriptableGameEvent")]
    public class ScriptableGameEvent : ScriptableObject
    {
        private Action _listeners;

        public void AddListener(Action listener) => _listeners += listener;

        public void RemoveListener(Action listener) => _listeners -= listener;

        /// <summary>
        /// Calls every listener added, in the order they were added.
        /// </summary>
        public void Raise() => _listeners?.Invoke();
    }
}
