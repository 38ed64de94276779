using System;
using UnityEngine;
using UnityEngine.Playables;

namespace AlneTix.Timeline
{
    /// <summary>
    /// The playable asset dragged into the editor
    /// </summary>
    [Serializable]
    public class TweenAsset<T> : PlayableAsset where T : class, IPlayableBehaviour, new()
    {
        /// <summary>
        /// The data that will represent each tween
        /// </summary>
        public T Template;

        /// <summary>
        /// Convert a playable asset into a playable
        /// </summary>
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            // Feeds the Template in as the behaviour, so its serialized settings reach each
            // playable.
            return ScriptPlayable<T>.Create(graph, Template);
        }
    }
}
