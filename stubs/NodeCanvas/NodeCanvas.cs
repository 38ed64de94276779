// Stand-in for NodeCanvas and ParadoxNotion: the task base classes with the host's calls that run
// them as a graph would (execute an action on an agent, enable, check and disable a condition),
// blackboard parameters, the design attributes, a dialogue the host ends, and the camera fader.
using System;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public enum Status
    {
        Failure,
        Success,
        Running
    }

    public abstract class ActionTask
    {
        private Status _status;
        internal Component _agent;

        protected virtual string info => GetType().Name;

        protected virtual void OnExecute()
        {
        }

        protected void EndAction() => EndAction(true);

        protected void EndAction(bool success) => _status = success ? Status.Success : Status.Failure;

        /// <summary>
        /// The host's part: runs the action on the agent; Running until it ends.
        /// </summary>
        public Status Execute(Component agent)
        {
            _agent = agent;
            _status = Status.Running;
            OnExecute();
            return _status;
        }
    }

    public abstract class ActionTask<T> : ActionTask where T : class
    {
        protected T agent => _agent as T ?? _agent.GetComponent(typeof(T)) as T;

        protected string agentInfo => _agent.gameObject.name;
    }

    public abstract class ConditionTask
    {
        protected virtual string info => GetType().Name;

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected abstract bool OnCheck();

        /// <summary>
        /// The host's part: a graph enables the condition, checks it each tick, then disables it.
        /// </summary>
        public void Enable() => OnEnable();

        public bool Check() => OnCheck();

        public void Disable() => OnDisable();
    }

    public class BBParameter<T>
    {
        public T value { get; set; }

        public static implicit operator BBParameter<T>(T value) => new BBParameter<T> { value = value };
    }
}

namespace ParadoxNotion.Design
{
    public class CategoryAttribute : Attribute
    {
        public CategoryAttribute(string category)
        {
        }
    }

    public class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string description)
        {
        }
    }

    public class RequiredFieldAttribute : Attribute
    {
    }

    public class BlackboardOnlyAttribute : Attribute
    {
    }
}

namespace NodeCanvas.DialogueTrees
{
    public class DialogueTreeController : MonoBehaviour
    {
        private Action<bool> _onFinish;

        public bool isRunning => _onFinish != null;

        public void StartDialogue(Action<bool> callback) => _onFinish = callback;

        /// <summary>
        /// The host's part: the dialogue reaches its end and calls back with success.
        /// </summary>
        public void StopDialogue()
        {
            var onFinish = _onFinish;
            _onFinish = null;
            onFinish?.Invoke(true);
        }
    }
}

namespace NodeCanvas.Tasks.Actions
{
    /// <summary>
    /// A full-screen fade: alpha 1 hides the screen. It moves linearly over the given seconds of
    /// frames.
    /// </summary>
    public class CameraFader : MonoBehaviour
    {
        private static CameraFader _current;
        private float _target;
        private float _seconds;

        public float alpha { get; private set; }

        public static CameraFader current => _current ? _current : _current = new GameObject("CameraFader").AddComponent<CameraFader>();

        public void FadeIn(float time) => (_target, _seconds) = (0, time);

        public void FadeOut(float time) => (_target, _seconds) = (1, time);

        private void Update()
        {
            var step = _seconds > 0 ? Time.deltaTime / _seconds : 1;
            alpha = _target > alpha ? Math.Min(_target, alpha + step) : Math.Max(_target, alpha - step);
        }
    }
}
