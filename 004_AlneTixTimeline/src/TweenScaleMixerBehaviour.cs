/*
 * Blends local scale for the scale track. The first bound frame caches Transform.localScale as the
 * start value, which is kept after stopping and written back on OnGraphStop. Each active clip
 * interpolates from that start to TargetScale, or the reverse when IsFrom is set, and the weighted
 * results are summed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenScaleMixerBehaviour : TweenMixerBehaviour<TweenScaleBehaviour, Vector3>
    {
        private Vector3? _initialScale;

        public override void OnGraphStop(Playable playable)
        {
            base.OnGraphStop(playable);
            if (_targetTransform != null && _initialScale.HasValue)
            {
                _targetTransform.localScale = _initialScale.Value;
            }
        }

        public override void SetValue(Vector3 lastKnown)
        {
            if (_targetTransform != null)
            {
                _targetTransform.localScale = lastKnown;
            }
        }

        public override Vector3 GetInitialValue()
        {
            if (!_initialScale.HasValue)
            {
                if (_targetTransform != null)
                {
                    _initialScale = _targetTransform.localScale;
                }
                else
                {
                    // With no binding, the neutral scale of one is returned and nothing is cached.
                    return Vector3.one;
                }
            }

            return _initialScale.Value;
        }

        public override Vector3 Evaluate(TweenScaleBehaviour tween, Vector3 initial, float time, float duration)
        {
            var t = EasingUtils.Evaluate(tween.Easing, tween.CustomEasing, time, duration);
            var evalFinal = tween.TargetScale;

            if (tween.IsFrom)
            {
                evalFinal = initial;
                initial = tween.TargetScale;
            }

            // t is not clamped. Example: start (1,1,1), target (2,2,2) and t 0.25 give
            // (1.25,1.25,1.25).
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
