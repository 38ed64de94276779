// Stand-in for Unity's Timeline assets: a timeline of tracks, a track of clips with start and
// duration, and the track attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : ScriptableObject
    {
        private readonly List<TrackAsset> _tracks = new List<TrackAsset>();

        public IEnumerable<TrackAsset> GetOutputTracks() => _tracks;

        public T CreateTrack<T>() where T : TrackAsset, new()
        {
            var track = new T();
            _tracks.Add(track);
            return track;
        }
    }

    public abstract class TrackAsset : ScriptableObject
    {
        private readonly List<TimelineClip> _clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() => _clips;

        public abstract Playables.Playable CreateTrackMixer(Playables.PlayableGraph graph, GameObject go, int inputCount);

        /// <summary>
        /// A clip holding a new asset of type T.
        /// </summary>
        public TimelineClip CreateClip<T>() where T : Playables.PlayableAsset, new()
        {
            var clip = new TimelineClip { asset = new T() };
            _clips.Add(clip);
            return clip;
        }
    }

    public class TimelineClip
    {
        public Object asset;
        public double start;
        public double duration;

        public double end => start + duration;
    }

    /// <summary>
    /// The three attribute constructors here drop their arguments, while Unity's attributes keep
    /// them in fields that the editor reads.
    /// </summary>
    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b)
        {
        }
    }

    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass)
        {
        }
    }

    public class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type)
        {
        }
    }
}
