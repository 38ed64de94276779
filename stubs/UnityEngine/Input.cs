// Stand-in for Unity's Input System: actions that the host performs with a value, found by name
// in a player's actions or through a reference asset.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private object _value;

        public event Action<CallbackContext> performed;

        public T ReadValue<T>() where T : struct => _value is T value ? value : default;

        /// <summary>
        /// The host's part: the device performs the action; the value stays until the next one.
        /// </summary>
        public void Perform(object value = null)
        {
            _value = value;
            performed?.Invoke(default);
        }

        public struct CallbackContext
        {
        }
    }

    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; } = new InputAction();
    }

    /// <summary>
    /// Holds an action for each name asked for.
    /// </summary>
    public class InputActionAsset
    {
        private readonly Dictionary<string, InputAction> _actions = new Dictionary<string, InputAction>();

        public InputAction this[string actionNameOrId] =>
            _actions.TryGetValue(actionNameOrId, out var action) ? action : _actions[actionNameOrId] = new InputAction();
    }

    public class PlayerInput : Component
    {
        public InputActionAsset actions { get; } = new InputActionAsset();
    }
}
