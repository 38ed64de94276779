/*
 * Loads the scene at build index _targetSceneIndex (2 by default) with SceneManager each time the
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GARTADOR.Interactive
{
    public class SwitchSceneOnEnable : MonoBehaviour
    {
        [SerializeField]
        private int _targetSceneIndex = 2;

        private void OnEnable()
        {
            SceneManager.LoadScene(_targetSceneIndex);
        }
    }
}
