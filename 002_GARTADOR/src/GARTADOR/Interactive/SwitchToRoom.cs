/*
 * Moves the player to a door in another room behind a camera fade. Switch fades out, plays the
 * optional audio and waits out the fade. It then finds the Door under the GameObjectToggler whose
 * identifier name matches, turns on the ToggleGameObject above the door's placement transform,
 * moves the player's root there and fades in. While _isSwitching is set, further calls return at
 * once.
 */
using Cysharp.Threading.Tasks;
using AlneTix.Audio;
using NodeCanvas.Tasks.Actions;
using System.Linq;
using UnityEngine;

namespace GARTADOR.Interactive
{
    public class SwitchToRoom : MonoBehaviour
    {
        [Header("Where to find the room")]

        [SerializeField]
        private DoorIdentifier _doorIdentifier;

        [Header("Play (optional)")]

        [SerializeField]
        private AudioAsset _audioAsset;

        [SerializeField]
        private AudioSource _audioSource;

        [Header("Player")]

        [SerializeField]
        private string _playerTag = "Player";

        [Header("Fading")]

        [SerializeField]
        private float _fadeInTime = 0.5f;

        [SerializeField]
        private float _fadeOutTime = 0.5f;

        private bool _isSwitching;

        public async void Switch()
        {
            if (_isSwitching)
            {
                return;
            }

            try
            {
                _isSwitching = true;

                CameraFader.current.FadeOut(_fadeOutTime);
            
                if (_audioAsset != null && _audioSource != null)
                {
                    _audioAsset.ApplyToAudioSource(_audioSource);
                    _audioSource.Play();
                }

                // With no toggler the fade is undone and the switch ends; the finally block still
                // clears _isSwitching.
                var gameObjectToggler = FindObjectOfType<GameObjectToggler>();
                if (gameObjectToggler == null)
                {
                    Debug.LogError($"Could not find a {nameof(GameObjectToggler)} in any parent", this);
                    CameraFader.current.FadeIn(_fadeInTime);
                    return;
                }

                // Waits for the fade-out to end before moving anything; 0.5 s gives 500 ms.
                await UniTask.Delay((int)(_fadeOutTime * 1000f));

                var allDoors = gameObjectToggler.GetComponentsInChildren<Door>(true);
                var targetDoorName = _doorIdentifier.name;

                // Should be fine, we won't have a lot of rooms
                var doorTransform = (from door in allDoors where string.Equals(door.identifier.name, targetDoorName) select door.placeCharacter).FirstOrDefault();

                // When no door matches, nothing moves, but the screen still fades back in.
                if (doorTransform != null)
                {
                    doorTransform.GetComponentInParent<ToggleGameObject>().IsOn = true;
                
                    var player = GameObject.FindGameObjectWithTag(_playerTag);
                    if (player != null)
                    {
                        // The tagged object may be a child, so the whole hierarchy root is moved
                        // to the door position.
                        player = player.transform.root.gameObject;
                        player.transform.position = doorTransform.position;
                    }
                }

                CameraFader.current.FadeIn(_fadeInTime);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e, this);
            }
            finally
            {
                _isSwitching = false;
            }
        }
    }
}
