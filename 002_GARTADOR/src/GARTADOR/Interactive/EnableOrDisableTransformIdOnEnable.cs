/*
 * Enables or disables scene objects named by TransformId assets when this component is enabled or
 * disabled. The transform is looked up at the moment each action runs rather than stored. OnEnable
 * runs the enable list, and OnDisable runs the disable list unless StaticQuitListener reports
 * quitting. An entry whose id finds no transform is skipped without a message.
 */
using UnityEngine;

namespace GARTADOR.Interactive
{
    public class EnableOrDisableTransformIdOnEnable : MonoBehaviour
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
            if (ApplicationLifecycle.StaticQuitListener.IsQuitting)
            {
                return;
            }

            RunActions(_runOnDisable);
        }

        [System.Serializable]
        private class IdToAction
        {
            /// <summary>
            /// Resolved by asset name against TransformIdentifier components in the loaded scenes,
            /// inactive ones included.
            /// </summary>
            public TransformId Id;

            public ActionOnTransform Action = ActionOnTransform.Enable;
        }

        private void RunActions(IdToAction[] idToActions)
        {
            foreach (var idToAction in idToActions)
            {
                switch (idToAction.Action)
                {
                    case ActionOnTransform.Enable:
                    {
                        // Each Enable or Disable entry does its own scene search, so a list of n
                        // entries scans all TransformIdentifiers n times. If the target is
                        // missing, the entry has no effect.
                        if (idToAction.Id.TryFindTransformOnScene(out var transform))
                        {
                            var gameObject = transform.gameObject;
                            if (!gameObject.activeSelf)
                            {
                                gameObject.SetActive(true);
                            }
                        }

                        break;
                    }
                    case ActionOnTransform.Disable:
                    {
                        if (idToAction.Id.TryFindTransformOnScene(out var transform))
                        {
                            var gameObject = transform.gameObject;
                            if (gameObject.activeSelf)
                            {
                                gameObject.SetActive(false);
                            }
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
