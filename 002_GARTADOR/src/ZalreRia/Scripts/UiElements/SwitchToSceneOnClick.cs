/*
 * Loads a scene by build index when the button is clicked, replacing the current scene; the
 * listener exists only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZalreRia.Scripts.UiElements
{
    public class SwitchToSceneOnClick : MonoBehaviour
    {
        [SerializeField] private Button _button;
        /// <summary>
        /// Index into the build settings' scene list; defaults to 2.
        /// </summary>
        [SerializeField] private int _targetSceneIndex = 2;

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
            SceneManager.LoadScene(_targetSceneIndex);
        }

        private void OnValidate()
        {
            _button = GetComponent<Button>();
        }
    }
}
