/*
 * Per-clip tween data adding target anchors, defaulting to full stretch 0..1.
 */
using System;
using UnityEngine;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenAnchorsBehaviour : TweenBehaviour
    {
        public Vector2 TargetMin = Vector2.zero;
        public Vector2 TargetMax = Vector2.one;
    }
}
