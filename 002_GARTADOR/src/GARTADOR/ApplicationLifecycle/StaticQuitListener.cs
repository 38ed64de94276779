using UnityEngine;

namespace GARTADOR.ApplicationLifecycle
{
    /// <summary>
    /// Use this to check if the play mode is currently stopping.
    /// <para> Useful to prevent </para> unwanted logs at OnDisable (or whatever function) at the end of the play mode.
    /// </summary>
    public static class StaticQuitListener
    {
        /// <summary>
        /// Is the application currently quitting?
        /// True when you exit play mode from the editor
        /// </summary>
        public static bool IsQuitting { get; private set; }
    
        static StaticQuitListener()
        {
            // Subscribed once, on first use of the class.
            Application.quitting += OnApplicationQuitting;
        }

        private static void OnApplicationQuitting()
        {
            IsQuitting = true;
        }

        /// <summary>
        /// Has to reset when unity doesn't do a domain reload when entering play mode
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStaticValues()
        {
            // Runs before scene load on each play mode entry, so a stale true from the last
            // session is cleared.
            IsQuitting = false;
        }
    }
}
