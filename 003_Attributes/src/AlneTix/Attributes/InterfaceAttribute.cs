/*
 * Unity field marker that records one type, readable through the public MyType field.
 */
using System;
using UnityEngine;

namespace AlneTix.Attributes
{
    public class InterfaceAttribute : PropertyAttribute
    {
        public readonly Type MyType;

        public InterfaceAttribute(Type type)
        {
            MyType = type;
        }
    }
}
