/*
 * Timeline track, coloured blue, that takes TweenMoveAsset clips on a bound Transform and mixes
 * them with TweenMoveMixerBehaviour.
 */
using UnityEngine;
using UnityEngine.Timeline;

namespace AlneTix.Timeline
{
    [TrackColor(0f, 0f, 1f)]
    [TrackClipType(typeof(TweenMoveAsset))]
    [TrackBindingType(typeof(Transform))]
    public class TweenMoveTrack : TweenTrack<TweenMoveAsset, TweenMoveBehaviour, TweenMoveMixerBehaviour>
    {
    }
}
