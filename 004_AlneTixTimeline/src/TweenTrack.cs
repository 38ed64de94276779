/*
 * Generic Timeline track base for the tween clips. When the graph is built, CreateTrackMixer
 * stamps each clip's template with its end time and with whether it ends inside a later-ending
 * clip. It also replaces CustomEasing with a curve sampled from the selected DOTween ease. It then
 * creates the mixer playable with inputCount inputs, whose ProcessFrame reads these fields from
 * each input's behaviour.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace AlneTix.Timeline
{
    public class TweenTrack<TTweenAsset, TTweenBehaviour, TPlayableBehaviour> : TrackAsset
        where TTweenAsset : TweenAsset<TTweenBehaviour>, new() where TTweenBehaviour : TweenBehaviour, new()
        where TPlayableBehaviour : PlayableBehaviour, new()
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            var clips = GetClips().ToArray();

            foreach (var clip in clips)
            {
                var tweenAsset = clip.asset as TTweenAsset;
                if (tweenAsset != null)
                {
                    tweenAsset.Template.EndTime = clip.end;
                    tweenAsset.Template.IsEndingInsideOtherClip = IsEndingInOtherClip(clip, clips);

                    // A custom ease keeps its curve. Any other ease has the curve rebuilt from 51
                    // samples with smoothed tangents on every graph build, which overwrites an
                    // edited curve.
                    if (tweenAsset.Template.Easing != Ease.INTERNAL_Custom)
                    {
                        var keys = EasingUtils.GetKeysForEasing(tweenAsset.Template.Easing);
                        tweenAsset.Template.CustomEasing = new AnimationCurve(keys);

                        for (int j = 0; j < keys.Length; j++)
                        {
                            tweenAsset.Template.CustomEasing.SmoothTangents(j, 0);
                        }
                    }
                }
            }

            return ScriptPlayable<TPlayableBehaviour>.Create(graph, inputCount);
        }

        private static bool IsEndingInOtherClip(TimelineClip clip, TimelineClip[] allClips)
        {
            foreach (var otherClip in allClips)
            {
                if (clip == otherClip)
                {
                    continue;
                }

                // Returns true when another clip ends later but starts before this one ends.
                // Example: for clips A at 0–2 and B at 1–3, this gives true for A and false for B.
                if (clip.end < otherClip.end)
                {
                    if (otherClip.start < clip.end)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
