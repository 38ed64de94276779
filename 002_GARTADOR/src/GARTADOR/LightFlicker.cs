/*
 * Plays a flicker on a 2D light and repeats it forever. Awake starts a loop that runs the flicker
 * curve once, then waits a randomly chosen 5 to 17 seconds before the next run.
 */
using System;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Random = UnityEngine.Random;

namespace GARTADOR
{
    public class LightFlicker : MonoBehaviour
    {
        [SerializeField] private Light2D _light;

        [SerializeField] private AnimationCurve _flicker;

        private void OnValidate()
        {
            _light = GetComponent<Light2D>();
        }

        private void Awake()
        {
            InfiniteFlicker().Forget();
        }

        private async UniTaskVoid InfiniteFlicker()
        {
            while (true)
            {
                await Flicker();
                int[] delaySeconds = { 5, 7, 9, 11, 13, 17 };
                // The integer overload of Random.Range excludes its upper bound, so it picks an
                // index from 0 to 5 with equal chance. The destroy token cancels the wait.
                await UniTask.Delay(delaySeconds[Random.Range(0, delaySeconds.Length)] * 1000, cancellationToken: this.GetCancellationTokenOnDestroy());
            }
        }

        private async UniTask Flicker()
        {
            float initialIntensity = _light.intensity;
            float elapsed = 0f;

            await foreach (var _ in UniTaskAsyncEnumerable.EveryUpdate())
            {
                float value = _flicker.Evaluate(elapsed);
                _light.intensity = initialIntensity + value;
                elapsed += Time.deltaTime;

                // The run ends once elapsed time reaches the curve's last key; a curve ending at
                // 0.5 s lasts about 0.5 s of frames.
                if (elapsed >= _flicker.keys[^1].time)
                {
                    break;
                }
            }

            // Restores the intensity saved before the run, so curve offsets never pile up across
            // runs.
            _light.intensity = initialIntensity;
        }
    }
}
