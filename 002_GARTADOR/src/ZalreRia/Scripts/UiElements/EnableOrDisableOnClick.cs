/*
 * Applies one configured change to a list of target objects on each button click. The listener is
 * added in OnEnable and removed in OnDisable, so clicks while disabled do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalreRia.Scripts.UiElements
{
    public class EnableOrDisableOnClick : MonoBehaviour
    {
        private enum ActionToPerform
        {
            DoNothing,
            Enable,
            Disable,
            Toggle
        }

        [SerializeField] private Button _button;
        [SerializeField] private ActionToPerform _actionToPerform;
        [SerializeField] private Transform[] _targetTransforms;

        private void OnEnable()
        {
            _button.onClick.AddListener(OnButtonPressed);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnButtonPressed);
        }

        private void OnButtonPressed()
        {
            foreach (var targetTransform in _targetTransforms)
            {
                // DoNothing has no case, so it leaves every target unchanged. Toggle flips each
                // target on its own, so mixed targets stay mixed: one active and one inactive
                // become inactive and active.
                switch (_actionToPerform)
                {
                    case ActionToPerform.Enable:
                        targetTransform.gameObject.SetActive(true);
                        break;
                    case ActionToPerform.Disable:
                        targetTransform.gameObject.SetActive(false);
                        break;
                    case ActionToPerform.Toggle:
                        var isActive = targetTransform.gameObject.activeSelf;
                        targetTransform.gameObject.SetActive(!isActive);
                        break;
                }
            }
        }

        /// <summary>
        /// In the editor, takes the Button on this same GameObject whenever Inspector values
        /// change, replacing any reference set by hand.
        /// </summary>
        private void OnValidate()
        {
            _button = GetComponent<Button>();
        }
    }
}
