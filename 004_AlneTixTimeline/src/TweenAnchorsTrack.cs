/*
 * Timeline track, coloured blue, that takes TweenAnchorsAsset clips on a bound RectTransform and
 * mixes them with TweenAnchorsMixerBehaviour.
 */
using UnityEngine;
using UnityEngine.Timeline;

namespace AlneTix.Timeline
{
    [TrackColor(0f, 0f, 1f)]
    [TrackClipType(typeof(TweenAnchorsAsset))]
    [TrackBindingType(typeof(RectTransform))]
    public class TweenAnchorsTrack : TweenTrack<TweenAnchorsAsset, TweenAnchorsBehaviour, TweenAnchorsMixerBehaviour>
    {
    }
}
