/*
 * Loops an audio asset on the given source for as long as this component is enabled. Enabling
 * applies the asset's settings, turns looping on and starts playback after _delay seconds;
 * disabling stops it.
 */
using AlneTix.Audio;
using UnityEngine;

namespace GARTADOR
{
    public class PlayAudioAssetLoopWhileEnabled : MonoBehaviour
    {
        [SerializeField] private AudioAsset _asset;
        [SerializeField] private AudioSource _source;
        [SerializeField] private float _delay;

        private void OnEnable()
        {
            _asset.ApplyToAudioSource(_source);
            _source.loop = true;
            _source.PlayDelayed(_delay);
        }

        private void OnDisable()
        {
            _source.Stop();
        }
    }
}
