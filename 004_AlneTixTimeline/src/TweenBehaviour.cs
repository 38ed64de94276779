/*
 * Per-clip tween settings shared by all tracks; the track fills in EndTime and
 * IsEndingInsideOtherClip when the graph is built.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenBehaviour : PlayableBehaviour
    {
        public Ease Easing = Ease.OutExpo;
        public AnimationCurve CustomEasing = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        public double EndTime;
        public bool IsEndingInsideOtherClip;
        public bool IsFrom = false;
    }
}
