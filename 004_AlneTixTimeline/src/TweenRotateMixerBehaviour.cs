/*
 * Blends rotation for the rotate track as Euler angles. The first bound frame caches
 * Transform.rotation as a quaternion, and the start value handed to the base mixer is its
 * eulerAngles. Each active clip interpolates those angles per component toward TargetRotation.
 * SetValue then converts the weighted sum back with Quaternion.Euler, and the cached rotation is
 * restored when the graph stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenRotateMixerBehaviour : TweenMixerBehaviour<TweenRotateBehaviour, Vector3>
    {
        private Quaternion? _initialRotation;

        public override void OnGraphStop(Playable playable)
        {
            base.OnGraphStop(playable);
            if (_targetTransform != null && _initialRotation.HasValue)
            {
                _targetTransform.rotation = _initialRotation.Value;
            }
        }

        public override void SetValue(Vector3 lastKnown)
        {
            if (_targetTransform == null)
            {
                return;
            }

            _targetTransform.rotation = Quaternion.Euler(lastKnown);
        }

        public override Vector3 GetInitialValue()
        {
            if (!_initialRotation.HasValue)
            {
                if (_targetTransform != null)
                {
                    _initialRotation = _targetTransform.rotation;
                }
                else
                {
                    // Without a binding, returns zero angles and caches nothing.
                    return Vector3.zero;
                }
            }

            // eulerAngles yields components in 0..360, so a start of -10 on y reads as 350.
            return _initialRotation.Value.eulerAngles;
        }

        public override Vector3 Evaluate(TweenRotateBehaviour tween, Vector3 initial, float time, float duration)
        {
            var t = EasingUtils.Evaluate(tween.Easing, tween.CustomEasing, time, duration);
            var evalFinal = tween.TargetRotation;

            if (tween.IsFrom)
            {
                evalFinal = initial;
                initial = tween.TargetRotation;
            }

            // Interpolation is per component and unclamped; for example, y from 350 to 10 passes
            // 180 at t = 0.5 rather than 0.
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
