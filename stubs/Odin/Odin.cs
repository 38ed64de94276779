// Stand-in for Odin Inspector's dropdown attribute and item: editor-only, they mark a field and
// name the list that feeds it.
using System;

namespace Sirenix.OdinInspector
{
    public class ValueDropdownAttribute : Attribute
    {
        public ValueDropdownAttribute(string valuesGetter)
        {
        }
    }

    public struct ValueDropdownItem<T>
    {
    }
}
