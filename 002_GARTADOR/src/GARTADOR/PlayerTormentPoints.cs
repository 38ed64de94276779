/*
 * Tracks the player's torment points, a reactive value that starts at MaxPoints. AddTormentDamage
 * lowers the value and clamps it at zero. While points stay above zero, a hit starts a per-frame
 * regeneration that adds _regenerationAmount every _regenerationRate seconds until the maximum is
 * reached. Reaching zero stops regeneration and plays a death dialogue, and finishing that
 * dialogue refills the points. Every frame, the Volume's vignette and chromatic aberration drift
 * toward a strength that grows as points fall.
 */
using System;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.Linq;
using NodeCanvas.DialogueTrees;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

namespace GARTADOR
{
    public class PlayerTormentPoints : MonoBehaviour
    {
        [SerializeField] private int MaxPoints;
        [SerializeField] private float _regenerationRate = 1;
        [SerializeField] private float _regenerationAmount = 1;
        [SerializeField] private DialogueTreeController _onDeadDialogue;
        
        private AsyncReactiveProperty<float> _currentPointsReactive = new(0);
        private float CurrentPoints => _currentPointsReactive.Value;

        private IDisposable _regenerationDispose;
        private IDisposable _updateVigneteDisposable;
        private float _remaining;
        private Vignette _vignette;
        private ChromaticAberration _chromaticAberration;
        
        
        private void Awake()
        {
            _currentPointsReactive.Value = MaxPoints;
            _updateVigneteDisposable = UniTaskAsyncEnumerable.EveryUpdate().Subscribe(UpdateVignette);
            
            // Uses the first Volume found. An effect the profile lacks stays null, and
            // UpdateVignette skips it.
            if (FindObjectOfType<Volume>() is {} volume)
            {
                volume.profile.TryGet(out _vignette);
                volume.profile.TryGet(out _chromaticAberration);
            }
        }
        
        private void UpdateVignette(AsyncUnit obj)
        {
            // The target is the share of points lost: with MaxPoints 100 and 25 points left it is
            // 0.75.
            float target = 1 - CurrentPoints / MaxPoints;
            if (_vignette is not null)
            {
                float valueToAdd = target - _vignette.intensity.value;
                // Each frame closes a deltaTime fraction of the remaining gap, so intensity eases
                // toward the target instead of jumping.
                _vignette.intensity.value += valueToAdd * Time.deltaTime;    
            }

            if (_chromaticAberration is not null)
            {
                float valueToAdd = target - _chromaticAberration.intensity.value;
                _chromaticAberration.intensity.value += valueToAdd * Time.deltaTime;
            }
        }

        private void OnDestroy()
        {
            _updateVigneteDisposable?.Dispose();
            SafeDisposeRegeneration();
        }

        private void RestoreTorment(AsyncUnit obj)
        {
            if (_currentPointsReactive >= MaxPoints)
            {
                // If an increment overshoots, for example 99.5 + 1 = 100.5, the next frame caps
                // the value at MaxPoints and stops regeneration.
                _currentPointsReactive.Value = MaxPoints;
                SafeDisposeRegeneration();
            }
            else if (_currentPointsReactive < MaxPoints)
            {
                _remaining -= Time.deltaTime;
                if (_remaining <= 0)
                {
                    _currentPointsReactive.Value += _regenerationAmount;
                    _remaining = _regenerationRate;
                }
            }
        }

        public void AddTormentDamage(float damage)
        {
            if (_currentPointsReactive <= 0)
            {
                Debug.Log("Already DEAD!!!!");
                return;
            }

            Debug.Log($"Damage to player {damage}");
            _currentPointsReactive.Value -= damage;
            _currentPointsReactive.Value = _currentPointsReactive <= 0 ? 0 : _currentPointsReactive;

            if (_currentPointsReactive <= 0)
            {
                Debug.Log("Player Died!!!!");
                SafeDisposeRegeneration();
                var dialogue = Instantiate(_onDeadDialogue);
                // When the dialogue finishes, points return to full and the instantiated dialogue
                // object is destroyed.
                dialogue.StartDialogue(_ =>
                {
                    _currentPointsReactive.Value = MaxPoints;
                    Destroy(dialogue.gameObject);
                });
            }
            else
            {
                // Regeneration starts only when none is running, so repeated hits neither stack
                // subscriptions nor reset the countdown.
                if (_regenerationDispose is null)
                {
                    _remaining = _regenerationRate;
                    _regenerationDispose = UniTaskAsyncEnumerable.EveryUpdate().Subscribe(RestoreTorment);
                }
            }
        }

        /// <summary>
        /// The handle is set to null after disposal so AddTormentDamage can start regeneration
        /// again later.
        /// </summary>
        private void SafeDisposeRegeneration()
        {
            _regenerationDispose?.Dispose();
            _regenerationDispose = null;
        }
    }
}
