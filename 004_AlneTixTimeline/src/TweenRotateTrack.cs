/*
 * Timeline track, coloured blue, that takes TweenRotateAsset clips on a bound Transform and mixes
 * them with TweenRotateMixerBehaviour.
 */
using UnityEngine;
using UnityEngine.Timeline;

namespace AlneTix.Timeline
{
    [TrackColor(0f, 0f, 1f)]
    [TrackClipType(typeof(TweenRotateAsset))]
    [TrackBindingType(typeof(Transform))]
    public class TweenRotateTrack : TweenTrack<TweenRotateAsset, TweenRotateBehaviour, TweenRotateMixerBehaviour>
    {
    }
}
