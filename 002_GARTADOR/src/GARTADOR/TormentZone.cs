/*
 * Hurts the player and plays sound while the player is inside a circular trigger. Entering starts
 * a per-frame update. It divides the distance from the zone's centre by the collider radius to get
 * a value from 0 to 1, and one curve turns that value into audio volume. Every _damageFrequency
 * seconds, a second curve turns it into damage for the player's PlayerTormentPoints. Leaving
 * disposes the update and mutes the audio.
 */
using System;
using Cysharp.Threading.Tasks.Linq;
using UnityEngine;

namespace GARTADOR
{
    public class TormentZone : MonoBehaviour
    {
        [SerializeField] private AudioSource _audioSource;
        [SerializeField] private AnimationCurve _audioVolumeByDistance;
       
        [SerializeField] private AnimationCurve _damagePerFrequencyByDistance;
        [SerializeField] private CircleCollider2D _circleCollider2D;
        [SerializeField] private float _damageFrequency = 1;

        private IDisposable _disposable;
        private Transform _playerTransform;

        public float NormalizedDistance;
        private float _timeTillNextDamage;

        private void OnDestroy()
        {
            _disposable?.Dispose();
        }

        private void EveryUpdate(Cysharp.Threading.Tasks.AsyncUnit obj)
        {
            // The countdown ticks before the null check, so it keeps running even when no player
            // transform is known.
            _timeTillNextDamage -= Time.deltaTime;
            if (_playerTransform == null)
            {
                return;
            }
            
            // Example: a player 1.5 units away in a radius-3 collider gives 0.5; anything beyond
            // the radius clamps to 1.
            var distance = Vector3.Distance(transform.position, _playerTransform.position);

            // Normalized distance
            NormalizedDistance = Mathf.Clamp01(distance / _circleCollider2D.radius);
            
            // AUDIO
            _audioSource.volume = _audioVolumeByDistance.Evaluate(NormalizedDistance);
            
            // DAMAGE
            if (!(_timeTillNextDamage <= 0)) 
                return;
            
            _timeTillNextDamage = _damageFrequency;
            float damage = _damagePerFrequencyByDistance.Evaluate(NormalizedDistance);
            // Negative curve values are floored at zero, so the zone never adds points.
            damage = damage <= 0 ? 0 : damage;
            var tormentPoints = _playerTransform.GetComponent<PlayerTormentPoints>();
            if (tormentPoints != null)
            {
                tormentPoints.AddTormentDamage(damage);
            }
            else
            {
                Debug.LogError("Missing Component PlayerTormentPoints on player!!");
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // The tag is checked on the root, so any child collider of the player object counts.
            if (!other.transform.root.CompareTag("Player"))
            {
                return;
            }

            _playerTransform = other.transform;
            // The first hit lands one full period after entry, not at once.
            _timeTillNextDamage = _damageFrequency;
            // Another of the player's colliders may already have entered: keep one subscription.
            _disposable?.Dispose();
            _disposable = UniTaskAsyncEnumerable.EveryUpdate().Subscribe(EveryUpdate);
        }
        
        private void OnTriggerExit2D(Collider2D other)
        {
            if (!other.transform.root.CompareTag("Player"))
            {
                return;
            }

            _disposable?.Dispose();
            _audioSource.volume = 0;
        }
    }
}
