/*
 * A NodeCanvas condition that becomes true once the assigned scriptable event fires while the task
 * is enabled. It stays true until the task is disabled, which clears the flag and unsubscribes.
 */
using AlneTix.ScriptableVariables;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace GARTADOR
{
    public class OnScriptableEventConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<ScriptableGameEvent> scriptableEvent = new();

        private bool _triggered;

        protected override string info => $"On {scriptableEvent}";

        protected override void OnEnable()
        {
            base.OnEnable();
            scriptableEvent.value.AddListener(OnScriptableEvent);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _triggered = false;
            scriptableEvent.value.RemoveListener(OnScriptableEvent);
        }

        private void OnScriptableEvent()
        {
            _triggered = true;
        }

        /// <summary>
        /// Checking does not reset the flag, so every check after the first event passes until
        /// OnDisable.
        /// </summary>
        protected override bool OnCheck()
        {
            return _triggered;
        }
    }
}
