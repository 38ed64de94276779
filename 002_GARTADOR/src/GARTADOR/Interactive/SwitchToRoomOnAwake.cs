/*
 * Fires the referenced SwitchToRoom's async Switch from Awake; Awake returns at Switch's first
 * await.
 */
using UnityEngine;

namespace GARTADOR.Interactive
{
    public class SwitchToRoomOnAwake : MonoBehaviour
    {
        [SerializeField]
        private SwitchToRoom _switchToRoom;

        private void Awake()
        {
            _switchToRoom.Switch();
        }
    }
}
