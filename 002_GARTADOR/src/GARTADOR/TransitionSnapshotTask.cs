/*
 * A NodeCanvas action that blends the chosen mixer toward one snapshot at full weight over
 * transitionTime seconds. It ends at once, without waiting for the blend.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine.Audio;

namespace GARTADOR
{
    public class TransitionSnapshotTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AudioMixer> audioMixer = new();

        [RequiredField]
        public BBParameter<AudioMixerSnapshot> snapshot = new();

        public BBParameter<float> transitionTime = 2;

        protected override string info => "Set Snapshot to Mixer";

        protected override void OnExecute()
        {
            // The weights array has one entry per snapshot; a weight of 1 gives the single target
            // snapshot the whole blend.
            audioMixer.value.TransitionToSnapshots(
                new[]
                {
                    snapshot.value,
                }, new[] { 1f }, transitionTime.value);
            EndAction();
        }
    }
}
