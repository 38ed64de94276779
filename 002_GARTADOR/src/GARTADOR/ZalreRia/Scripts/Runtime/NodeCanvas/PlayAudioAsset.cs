/*
 * A NodeCanvas action that applies an audio asset's settings to the given AudioSource and plays
 * it. It finishes immediately instead of waiting for playback to end.
 */
using AlneTix.Audio;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace GARTADOR.ZalreRia.Scripts.Runtime.NodeCanvas
{
    [Category("Audio")]
    [Description("Plays an audio asset")]
    public class PlayAudioAsset : ActionTask
    {
        public BBParameter<AudioAsset> InAudioAsset;
        public BBParameter<AudioSource> InAudioSource;

        protected override string info => $"Play {InAudioAsset} in {InAudioSource}";

        protected override void OnExecute()
        {
            var source = InAudioSource.value;
            // The settings are applied before Play, so playback starts with the asset's values.
            InAudioAsset.value.ApplyToAudioSource(source);
            source.Play();
            EndAction();
        }
    }
}
