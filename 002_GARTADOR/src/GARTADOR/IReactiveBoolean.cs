/*
 * Exposes one boolean both as an AsyncReactiveProperty and as a plain current value.
 */
using Cysharp.Threading.Tasks;

namespace GARTADOR
{
    public interface IReactiveBoolean
    {
        AsyncReactiveProperty<bool> ReactiveBool { get; }

        bool Value { get; }
    }
}
