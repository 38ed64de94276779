// Stand-in for Unity's SceneManager and AsyncOperation. A load in single mode happens at the start
// of the next frame: the open scene's objects are destroyed, the build index becomes active, and
// sceneLoaded lets the host build the new scene's objects, as the scene file would.
using System;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal Action completed;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        private static Scene _active;
        private static int? _pending;
        private static AsyncOperation _operation;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(int sceneBuildIndex) => _pending = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return _operation = new AsyncOperation();
        }

        internal static void Reset()
        {
            _active = default;
            _pending = null;
            _operation = null;
            sceneLoaded = null;
        }

        internal static void LoadPending()
        {
            if (_pending is not int index)
            {
                return;
            }

            _pending = null;
            Engine.DestroyAll();
            _active = new Scene { buildIndex = index };
            sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
            var operation = _operation;
            _operation = null;
            operation?.completed?.Invoke();
        }
    }
}
