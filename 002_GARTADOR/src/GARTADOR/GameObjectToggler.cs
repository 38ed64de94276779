/*
 * Links UI toggles to the objects they show. Each ToggleGameObject pairs one Toggle with one
 * GameObject. At Start, GameObjectToggler puts every listed toggle into one shared ToggleGroup.
 * From then on it copies each toggle's on/off value onto its paired object's active state, until
 * this component is destroyed.
 */
using System;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GARTADOR
{
    [Serializable]
    public class ToggleGameObject : MonoBehaviour
    {
        public Toggle Toggle;
        
        public GameObject GameObject;

        /// <summary>
        /// Reads false when no Toggle is assigned, and setting it then does nothing.
        /// </summary>
        public bool IsOn
        {
            get => Toggle != null && Toggle.isOn;
            set
            {
                if (Toggle != null)
                {
                    Toggle.isOn = value;
                }
            }
        }
    }

    public class GameObjectToggler : MonoBehaviour
    {
        [SerializeField] private ToggleGameObject[] _togglers = Array.Empty<ToggleGameObject>();
        [SerializeField] private ToggleGroup _group;

        private void Start()
        {
            foreach (var toggleGameObject in _togglers)
            {
                toggleGameObject.Toggle.group = _group;
                toggleGameObject.Toggle.OnValueChangedAsAsyncEnumerable(this.GetCancellationTokenOnDestroy())
                    .Subscribe(x => toggleGameObject.GameObject.SetActive(x));
            }
        }
    }
}
