/*
 * Unity field marker holding one type, set once in the constructor through a readonly field.
 */
using System;
using UnityEngine;

namespace AlneTix.Attributes
{
    public class TypeAttribute : PropertyAttribute
    {
        public readonly Type MyType;

        public TypeAttribute(Type type)
        {
            MyType = type;
        }
    }
}
