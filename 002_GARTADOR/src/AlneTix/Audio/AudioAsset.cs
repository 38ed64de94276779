using UnityEngine;

namespace AlneTix.Audio
{
    /// <summary>
    /// A clip with the volume, pitch and loop it plays with, so a sound is set up once and applied
    /// to any source.
    /// </summary>
    [CreateAssetMenu(fileName = "AudioAsset", menuName = "ScriptableObjects/AudioAsset")]
    public class AudioAsset : ScriptableObject
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1;
        [SerializeField] private float _pitch = 1;
        [SerializeField] private bool _loop;

        /// <summary>
        /// Overwrites the source's clip, volume, pitch and loop; it does not play.
        /// </summary>
        public void ApplyToAudioSource(AudioSource source)
        {
            source.clip = _clip;
            source.volume = _volume;
            source.pitch = _pitch;
            source.loop = _loop;
        }
    }
}
