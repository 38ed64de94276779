/*
 * Sets the active state of GameObjects assigned in the inspector, where each entry pairs a
 * Transform with Enable, Disable or DoNothing. OnEnable runs the enable list and OnDisable runs
 * the disable list, both through RunActions. OnDisable does nothing while StaticQuitListener
 * reports that the application is quitting.
 */
using UnityEngine;

namespace GARTADOR.Interactive
{
    public class EnableOrDisableOnEnableOrDisable : MonoBehaviour
    {
        [SerializeField]
        private IdToAction[] _runOnEnable;

        [SerializeField]
        private IdToAction[] _runOnDisable;

        private void OnEnable()
        {
            RunActions(_runOnEnable);
        }

        private void OnDisable()
        {
            // While the application is quitting, exiting play mode runs none of the disable
            // actions.
            if (ApplicationLifecycle.StaticQuitListener.IsQuitting)
            {
                return;
            }

            RunActions(_runOnDisable);
        }

        [System.Serializable]
        private class IdToAction
        {
            public Transform TargetTransform;

            public ActionOnTransform Action = ActionOnTransform.Enable;
        }

        /// <summary>
        /// Entries run in array order, so a later entry for the same transform decides its final
        /// state. DoNothing matches no case and is skipped. SetActive is called only when the state
        /// would actually change.
        /// </summary>
        private void RunActions(IdToAction[] idToActions)
        {
            foreach (var idToAction in idToActions)
            {
                switch (idToAction.Action)
                {
                    case ActionOnTransform.Enable:
                    {
                        var gameObject = idToAction.TargetTransform.gameObject;
                        if (!gameObject.activeSelf)
                        {
                            gameObject.SetActive(true);
                        }

                        break;
                    }
                    case ActionOnTransform.Disable:
                    {
                        var gameObject = idToAction.TargetTransform.gameObject;
                        if (gameObject.activeSelf)
                        {
                            gameObject.SetActive(false);
                        }

                        break;
                    }
                }
            }
        }

        private enum ActionOnTransform
        {
            DoNothing,
            Enable,
            Disable,
        }
    }
}
