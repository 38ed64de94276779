/*
 * Waits _waitTimeMs milliseconds after Start, then loads the scene at build index 1. Exceptions
 * from the wait or the load are logged, since nothing awaits this async void method.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GARTADOR
{
    public class SplashScene : MonoBehaviour
    {
        [SerializeField] private int _waitTimeMs = 3000;

        private async void Start()
        {
            try
            {
                await UniTask.Delay(_waitTimeMs);
                await SceneManager.LoadSceneAsync(1);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
