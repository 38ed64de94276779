/*
 * Per-clip tween data holding a target local scale, defaulting to one.
 */
using System;
using UnityEngine;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenScaleBehaviour : TweenBehaviour
    {
        public Vector3 TargetScale = Vector3.one;
    }
}
