/*
 * Swaps Time.timeScale to the serialized target while enabled, saving the prior value in OnEnable
 * and restoring it in OnDisable.
 */
using UnityEngine;

namespace GARTADOR.ApplicationLifecycle
{
    public class SetTimeScaleOnEnable : MonoBehaviour
    {
        [SerializeField] 
        private float _targetTimeScale;

        private float _timeScale;

        private void OnEnable()
        {
            _timeScale = Time.timeScale;
            Time.timeScale = _targetTimeScale;
        }

        private void OnDisable()
        {
            Time.timeScale = _timeScale;
        }
    }
}
