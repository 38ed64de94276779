/*
 * A reactive boolean backed by an inspector field. Awake copies _boolean into the property.
 * SetBoolean updates both the field and the property, and returns early when the value already
 * matches.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace GARTADOR
{
    public class ReactiveBooleanSerializedVariable : ReactiveBooleanVariable
    {
        [SerializeField] private bool _boolean;

        public override AsyncReactiveProperty<bool> ReactiveBool { get; } = new(false);

        private bool ReactiveBoolEditor => ReactiveBool.Value;

        private void Awake()
        {
            ReactiveBool.Value = _boolean;
        }

        private void OnValueChanged(bool value)
        {
            ReactiveBool.Value = value;
        }

        public void SetBoolean(bool newValue)
        {
            if (ReactiveBool.Value == newValue)
            {
                return;
            }

            _boolean = newValue;
            ReactiveBool.Value = _boolean; 
        }
    }
}
