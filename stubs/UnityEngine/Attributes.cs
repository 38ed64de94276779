// Stand-in for Unity's script attributes. RequireComponent is honoured by AddComponent and
// RuntimeInitializeOnLoadMethod by Engine.Start; the rest only mark what they stand on.
using System;

namespace UnityEngine
{
    public abstract class PropertyAttribute : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// Drops the header, which Unity keeps as header.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public class TextAreaAttribute : PropertyAttribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public enum RuntimeInitializeLoadType
    {
        SubsystemRegistration
    }

    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        /// <summary>
        /// Drops the load type, which Unity keeps as loadType.
        /// </summary>
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
        }
    }
}
