/*
 * Keeps one pooled instance of a prefab under a chosen transform, using the PoolingManager fetched
 * through Toolbox. OnEnable recycles any earlier instance and then creates a new one. OnDisable
 * recycles the instance only when _shouldDeSpawnOnDisable is set and the application is not
 * quitting.
 */
using Lumley;
using Lumley.Pooling;
using Lumley.Toolbox;
using UnityEngine;

namespace GARTADOR.Interactive
{
    public class SpawnOnEnable : MonoBehaviour
    {
        [SerializeField]
        private GameObject _objectToSpawn;

        [SerializeField]
        private Transform _whereToSpawn;

        [SerializeField]
        private bool _shouldDeSpawnOnDisable = true;

        private GameObject _instance;

        private void OnEnable()
        {
            // Recycling first means that re-enabling with _shouldDeSpawnOnDisable off replaces the
            // old instance instead of leaving it untracked.
            TryRecycleInstance();
            TryInstantiate();
        }

        private void OnDisable()
        {
            if (ApplicationLifecycle.StaticQuitListener.IsQuitting)
            {
                return;
            }

            if (_shouldDeSpawnOnDisable)
            {
                TryRecycleInstance();
            }
        }

        private void TryInstantiate()
        {
            var poolingManager = Toolbox.Get<PoolingManager>();

            // A prefab with a Canvas is parented with worldPositionStays false and centered at
            // local zero. Any other prefab goes through the Create overload that takes the parent.
            if (_objectToSpawn.TryGetComponent(typeof(Canvas), out _))
            {
                _instance = poolingManager.Create(_objectToSpawn);

                var transform = _instance.transform;
                transform.SetParent(_whereToSpawn, false);
                transform.localPosition = Vector3.zero;   
            }
            else
            {
                // Just spawn at parent
                _instance = poolingManager.Create(_objectToSpawn, _whereToSpawn);
            }
        }

        private void TryRecycleInstance()
        {
            if (_instance)
            {
                Toolbox.Get<PoolingManager>().Recycle(_objectToSpawn, _instance);
                _instance = null;
            }
        }
    }
}
