/*
 * Shared per-frame mixing for the tween tracks. Each frame it resolves the bound Transform and
 * asks the subclass for the cached start value. It then folds the end states of finished clips
 * into that value, evaluates every clip with positive weight, scales each result by its weight,
 * sums them and writes the total back. Subclasses supply the five value operations, while this
 * class fixes the order in which they are called. _targetTransform is set before any hook is
 * called from here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

namespace AlneTix.Timeline
{
    public abstract class TweenMixerBehaviour<T, TResult> : PlayableBehaviour where T : TweenBehaviour, new()
    {
        protected Transform _targetTransform;

        public abstract void SetValue(TResult lastKnown);
        public abstract TResult GetInitialValue();
        public abstract TResult Evaluate(T tween, TResult initial, float time, float duration);
        public abstract TResult Weight(TResult value, float weight);
        public abstract TResult Aggregate(List<TResult> results);

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            // A missing binding, or one that is not a Transform, leaves _targetTransform null and
            // skips the frame.
            _targetTransform = playerData as Transform;
            if (_targetTransform == null)
            {
                return;
            }

            var initial = GetInitialValue();
            double currentTime = playable.GetGraph().GetRootPlayable(0).GetTime();
            int inputCount = playable.GetInputCount();

            for (int i = 0; i < inputCount; i++)
            {
                var input = (ScriptPlayable<T>) playable.GetInput(i);
                var tween = input.GetBehaviour();
                var inputWeight = playable.GetInputWeight(i);

                // Only clips that do not end inside another clip are folded. A clip that has ended
                // (an end within 0.001 s counts) and now has no weight contributes its end value:
                // time equals duration, so the eased t is the curve's end. Inputs are folded in
                // index order, each starting from the previous result.
                if (!tween.IsEndingInsideOtherClip)
                {
                    if (tween.EndTime < currentTime || Math.Abs(tween.EndTime - currentTime) < 0.001)
                    {
                        if (inputWeight <= 0)
                        {
                            initial = Evaluate(tween, initial, 1, 1);
                        }
                    }
                }
            }

            var results = new List<TResult>();

            for (int i = 0; i < inputCount; i++)
            {
                var inputWeight = playable.GetInputWeight(i);

                if (inputWeight > 0)
                {
                    var input = (ScriptPlayable<T>) playable.GetInput(i);
                    var tween = input.GetBehaviour();
                    var duration = (float) input.GetDuration();
                    var time = (float) input.GetTime();
                    var currentValue = Evaluate(tween, initial, time, duration);
                    results.Add(Weight(currentValue, inputWeight));
                }
            }

            // The subclasses' LINQ Aggregate would throw on an empty list, so with no active clip
            // the folded start value is written instead.
            if (results.Count > 0)
            {
                var result = Aggregate(results);
                SetValue(result);
            }
            else
            {
                SetValue(initial);
            }
        }
    }
}
