/*
 * Lets an input action show or hide a set of objects and then raise a UnityEvent. OnEnable
 * subscribes to the action's performed callback and OnDisable unsubscribes, so presses only count
 * while this component is enabled. Each press applies the chosen action to every target, then
 * invokes onInputPerformed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

namespace ZalreRia.Scripts.UiElements
{
    public class DisableOrEnableOnInput : MonoBehaviour
    {
        private enum ActionToPerform
        {
            DoNothing,
            Enable,
            Disable
        }

        [SerializeField] private ActionToPerform _actionToPerform;
        [SerializeField] private Transform[] _targetTransforms;
        [SerializeField] private InputActionReference _inputAction;
        public UnityEvent onInputPerformed;

        private void OnEnable()
        {
            _inputAction.action.performed += OnInputPerformed;
        }

        private void OnDisable()
        {
            _inputAction.action.performed -= OnInputPerformed;
        }

        private void OnInputPerformed(InputAction.CallbackContext obj)
        {
            // DoNothing skips the targets but still raises the event, so the component can act as
            // a plain input-to-event relay.
            if (_actionToPerform == ActionToPerform.DoNothing)
            {
                onInputPerformed.Invoke();
                return;
            }

            foreach (var targetTransform in _targetTransforms)
            {
                switch (_actionToPerform)
                {
                    case ActionToPerform.Enable:
                        // SetActive is called only when the state would change; a target already
                        // in the wanted state is left as it is.
                        if (!targetTransform.gameObject.activeSelf)
                        {
                            targetTransform.gameObject.SetActive(true);
                        }

                        break;
                    case ActionToPerform.Disable:
                        if (targetTransform.gameObject.activeSelf)
                        {
                            targetTransform.gameObject.SetActive(false);
                        }

                        break;
                }
            }

            onInputPerformed.Invoke();
        }
    }
}
