/*
 * Per-clip tween data holding a target rotation as Euler degrees.
 */
using System;
using UnityEngine;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenRotateBehaviour : TweenBehaviour
    {
        public Vector3 TargetRotation;
    }
}
