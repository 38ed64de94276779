/*
 * Blends RectTransform anchorMin and anchorMax for the anchor track. On the first frame with a
 * binding, the current anchors are cached as the start value. Each active clip then interpolates
 * both corners from that start toward its targets by the eased t, and the base mixer scales and
 * sums the results. When the graph stops, the cached anchors are written back and the cache is
 * cleared, so the next run captures the anchors afresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

namespace AlneTix.Timeline
{
    [Serializable]
    public class TweenAnchorsMixerBehaviour : TweenMixerBehaviour<TweenAnchorsBehaviour, Anchor>
    {
        /// <summary>
        /// Start anchors captured once per graph run; this is null until the first bound frame and
        /// again after OnGraphStop.
        /// </summary>
        private Anchor? _initialValue;

        public override void OnGraphStop(Playable playable)
        {
            base.OnGraphStop(playable);
            if (_targetTransform != null && _initialValue.HasValue)
            {
                var rectTransform = _targetTransform.GetComponent<RectTransform>();

                rectTransform.anchorMin = _initialValue.Value.AnchorMin;
                rectTransform.anchorMax = _initialValue.Value.AnchorMax;
            }

            _initialValue = null;
        }

        public override void SetValue(Anchor lastKnown)
        {
            if (_targetTransform == null)
            {
                return;
            }

            var rectTransform = _targetTransform.GetComponent<RectTransform>();

            rectTransform.anchorMin = lastKnown.AnchorMin;
            rectTransform.anchorMax = lastKnown.AnchorMax;
        }

        public override Anchor GetInitialValue()
        {
            if (!_initialValue.HasValue)
            {
                if (_targetTransform != null)
                {
                    var rectTransform = _targetTransform.GetComponent<RectTransform>();

                    _initialValue = new Anchor()
                    {
                        AnchorMin = rectTransform.anchorMin,
                        AnchorMax = rectTransform.anchorMax
                    };
                }
                else
                {
                    // Without a binding, returns default anchors with both corners zero and caches
                    // nothing, so a later bound frame still captures the real anchors.
                    return default;
                }
            }

            return _initialValue.Value;
        }

        public override Anchor Evaluate(TweenAnchorsBehaviour tween, Anchor initial, float time, float duration)
        {
            var t = EasingUtils.Evaluate(tween.Easing, tween.CustomEasing, time, duration);
            var evalFinal = new Anchor()
            {
                AnchorMin = tween.TargetMin,
                AnchorMax = tween.TargetMax
            };

            // IsFrom swaps the ends, so the clip runs from its targets back to the start anchors.
            // Example: with start min (0,0), TargetMin (0.5,0.5) and eased t 0.4, min becomes
            // (0.2,0.2); with IsFrom set, the same t gives (0.3,0.3).
            if (tween.IsFrom)
            {
                evalFinal = initial;
                initial = new Anchor()
                {
                    AnchorMin = tween.TargetMin,
                    AnchorMax = tween.TargetMax
                };
            }

            // Vector2.Lerp clamps t to 0..1, so overshooting eases stop at the ends here instead
            // of passing them.
            return new Anchor()
            {
                AnchorMin = Vector2.Lerp(initial.AnchorMin, evalFinal.AnchorMin, t),
                AnchorMax = Vector2.Lerp(initial.AnchorMax, evalFinal.AnchorMax, t)
            };
        }

        public override Anchor Weight(Anchor value, float weight)
        {
            return new Anchor()
            {
                AnchorMax = value.AnchorMax * weight,
                AnchorMin = value.AnchorMin * weight
            };
        }

        /// <summary>
        /// Sums the corners component by component; the base ProcessFrame calls this only with a
        /// non-empty list.
        /// </summary>
        public override Anchor Aggregate(List<Anchor> results)
        {
            return results.Aggregate((a, b) =>
            {
                return new Anchor()
                {
                    AnchorMin = a.AnchorMin + b.AnchorMin,
                    AnchorMax = a.AnchorMax + b.AnchorMax
                };
            });
        }
    }
}
