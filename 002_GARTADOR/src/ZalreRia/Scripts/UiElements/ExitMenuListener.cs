/*
 * Toggles one object's active state each time the exit input action is performed, listening only
 * while this component is enabled; a closed menu opens and an open one closes.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace ZalreRia.Scripts.UiElements
{
    public class ExitMenuListener : MonoBehaviour
    {
        [SerializeField] private InputActionReference _exitInputAction;
        [SerializeField] private Transform _enableOrDisableOnPress;

        private void OnEnable()
        {
            _exitInputAction.action.performed += OnExitInputPerformed;
        }

        private void OnDisable()
        {
            _exitInputAction.action.performed -= OnExitInputPerformed;
        }

        private void OnExitInputPerformed(InputAction.CallbackContext obj)
        {
            var isActive = _enableOrDisableOnPress.gameObject.activeSelf;
            _enableOrDisableOnPress.gameObject.SetActive(!isActive);
        }
    }
}
