/*
 * Blends world position for the move track. The first bound frame caches Transform.position as the
 * start value, which is kept after stopping and written back on OnGraphStop. Each active clip
 * moves from that start toward an absolute target or one offset from the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenMoveMixerBehaviour : TweenMixerBehaviour<TweenMoveBehaviour, Vector3>
    {
        private Vector3? _initialValue;

        public override void OnGraphStop(Playable playable)
        {
            base.OnGraphStop(playable);
            if (_targetTransform != null && _initialValue.HasValue)
            {
                _targetTransform.position = _initialValue.Value;
            }
        }

        public override void SetValue(Vector3 lastKnown)
        {
            if (_targetTransform != null)
            {
                _targetTransform.position = lastKnown;
            }
        }

        public override Vector3 GetInitialValue()
        {
            if (!_initialValue.HasValue)
            {
                if (_targetTransform != null)
                {
                    _initialValue = _targetTransform.position;
                }
                else
                {
                    // Without a binding, returns the origin and caches nothing, so a later bound
                    // frame still captures the real position.
                    return Vector3.zero;
                }
            }

            return _initialValue.Value;
        }

        public override Vector3 Evaluate(TweenMoveBehaviour tween, Vector3 initial, float time, float duration)
        {
            var t = EasingUtils.Evaluate(tween.Easing, tween.CustomEasing, time, duration);
            // With IsRelative set, the target is an offset added to the start value, both here and
            // in the IsFrom branch.
            var evalFinal = tween.IsRelative ? initial + tween.TargetValue : tween.TargetValue;

            if (tween.IsFrom)
            {
                evalFinal = initial;
                initial = tween.IsRelative ? initial + tween.TargetValue : tween.TargetValue;
            }

            // Unlike Vector3.Lerp, this formula leaves t unclamped, so overshooting eases such as
            // OutBack pass the target. Example: start (1,0,0), relative target (2,0,0) and t 0.5
            // give (2,0,0).
            return initial * (1 - t) + evalFinal * t;
        }

        public override Vector3 Weight(Vector3 value, float weight)
        {
            return value * weight;
        }

        public override Vector3 Aggregate(List<Vector3> results)
        {
            return results.Aggregate((a, b) => a + b);
        }
    }
}
