// Stand-in for Unity's UnityEvent and uGUI controls: a button's click event, toggles that a
// toggle group keeps to one on at a time, and selection.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        private Action _calls;

        public void AddListener(Action call) => _calls += call;
        public void RemoveListener(Action call) => _calls -= call;
        public void Invoke() => _calls?.Invoke();
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private Action<T0> _calls;

        public void AddListener(Action<T0> call) => _calls += call;
        public void Invoke(T0 arg0) => _calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Selectable : Component
    {
        /// <summary>
        /// The host's read of what the event system has selected.
        /// </summary>
        public static Selectable selected { get; private set; }

        public void Select() => selected = this;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool _isOn;
        private ToggleGroup _group;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>
        /// Joining a group while on turns the group's other toggles off.
        /// </summary>
        public ToggleGroup group
        {
            set
            {
                _group = value;
                value?.Join(this);
            }
        }

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                {
                    return;
                }

                _isOn = value;
                if (value)
                {
                    _group?.TurnOthersOff(this);
                }

                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : Component
    {
        private readonly List<Toggle> _toggles = new List<Toggle>();

        internal void Join(Toggle toggle)
        {
            _toggles.Add(toggle);
            if (toggle.isOn)
            {
                TurnOthersOff(toggle);
            }
        }

        internal void TurnOthersOff(Toggle on)
        {
            foreach (var toggle in _toggles)
            {
                if (toggle != on)
                {
                    toggle.isOn = false;
                }
            }
        }
    }
}
