/*
 * Declares, as internal types, the two attributes the C# compiler emits to record nullable
 * reference annotations. NullableAttribute carries flags on members, parameters and return values.
 * NullableContextAttribute sets one default flag for a whole type or method.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Event |
                    AttributeTargets.Field |
                    AttributeTargets.GenericParameter |
                    AttributeTargets.Parameter |
                    AttributeTargets.Property |
                    AttributeTargets.ReturnValue,
                    Inherited = false,
                    AllowMultiple = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// The array form holds one flag per type position, in order.
        /// </summary>
        public readonly byte[] NullableFlags;

        /// <summary>
        /// The single-byte form wraps the value in a one-element array, so readers always see
        /// NullableFlags as an array.
        /// </summary>
        public NullableAttribute(byte value)
        {
            NullableFlags = new[] { value };
        }

        public NullableAttribute(byte[] value)
        {
            NullableFlags = value;
        }
    }

    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Delegate |
                    AttributeTargets.Interface |
                    AttributeTargets.Method |
                    AttributeTargets.Struct,
                    Inherited = false,
                    AllowMultiple = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte value)
        {
            Flag = value;
        }
    }
}
