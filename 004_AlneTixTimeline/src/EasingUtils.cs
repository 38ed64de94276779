/*
 * Bridges DOTween easing and Unity animation curves: GetKeysForEasing samples a built-in ease into
 * curve keys, and Evaluate returns eased progress for a time within a duration. That progress
 * comes either from DOTween directly or from a custom AnimationCurve.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace AlneTix.Timeline
{
    public static class EasingUtils
    {
        public static Keyframe[] GetKeysForEasing(Ease templateEasing)
        {
            var keys = new List<Keyframe>();
            // Produces 51 keys over 0..1, where step i evaluates the ease at time i of 50 and is
            // placed at x = i/50.
            int numSteps = 50;

            // INTERNAL_Custom has no built-in shape to sample, so it yields an empty array.
            if (templateEasing != Ease.INTERNAL_Custom)
            {
                for (int i = 0; i <= numSteps; i++)
                {
                    float x = i;
                    float y = EaseManager.Evaluate(templateEasing, null, x, numSteps, DOTween.defaultEaseOvershootOrAmplitude, DOTween.defaultEasePeriod);
                    keys.Add(new Keyframe(x / numSteps, y));
                }
            }

            return keys.ToArray();
        }

        public static float Evaluate(Ease easing, AnimationCurve customCurve, float time, float duration)
        {
            if (easing != Ease.INTERNAL_Custom)
            {
                return EaseManager.Evaluate(easing, null, time, duration, DOTween.defaultEaseOvershootOrAmplitude, DOTween.defaultEasePeriod);
            }
            else
            {
                // The delegate samples customCurve at time/duration; for example, time 0.5 of
                // duration 2 reads the curve at 0.25.
                return EaseManager.Evaluate(easing, (lTime, lDuration, unused, unused2) => customCurve.Evaluate(lTime / lDuration), time, duration,
                DOTween.defaultEaseOvershootOrAmplitude, DOTween.defaultEasePeriod);
            }
        }
    }
}
