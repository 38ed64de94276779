/*
 * Base component exposing a reactive boolean, with Value reading straight from the property;
 * subclasses may override the property.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace GARTADOR
{
    public abstract class ReactiveBooleanVariable : MonoBehaviour, IReactiveBoolean
    {
        public virtual AsyncReactiveProperty<bool> ReactiveBool { get; } = new(false);

        public virtual bool Value => ReactiveBool.Value;
    }
}
