/*
 * Per-clip tween data: a target position, optionally offset from the start.
 */
using System;
using UnityEngine;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenMoveBehaviour : TweenBehaviour
    {
        public bool IsRelative;
        public Vector3 TargetValue;
    }
}
