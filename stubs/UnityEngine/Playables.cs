// Stand-in for Unity's Playables API (a graph of playables, each with a behaviour, a local time, a
// duration and weighted inputs) and the host's plain Timeline player, PlayableDirector.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    /// <summary>
    /// Play builds the graph from the timeline as one mixer node per track with an input node per
    /// clip, Evaluate sets each input's clip-local time and weight and calls the mixer's
    /// ProcessFrame with the track's binding, Update moves time on each frame, and Stop calls
    /// OnGraphStop on every node before dropping the graph.
    /// </summary>
    public interface IPlayableBehaviour
    {
    }

    public class PlayableBehaviour : IPlayableBehaviour
    {
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
        }

        public virtual void OnGraphStop(Playable playable)
        {
        }

        internal object Clone() => MemberwiseClone();
    }

    /// <summary>
    /// Unity's FrameData carries frame values such as deltaTime and weight; this one has none, and
    /// the director passes a default value.
    /// </summary>
    public struct FrameData
    {
    }

    internal class PlayableNode
    {
        public PlayableGraph Graph;
        public IPlayableBehaviour Behaviour;
        public double Time, Duration;
        public readonly List<PlayableNode> Inputs = new List<PlayableNode>();
        public readonly List<float> Weights = new List<float>();
    }

    public class PlayableGraph
    {
        internal readonly List<PlayableNode> Nodes = new List<PlayableNode>();
        internal readonly PlayableNode Root;

        internal PlayableGraph()
        {
            Root = new PlayableNode { Graph = this };
        }

        /// <summary>
        /// The index is ignored and every call gives the one root node, whereas Unity returns the
        /// root playable at that index.
        /// </summary>
        public Playable GetRootPlayable(int index) => new Playable(Root);
    }

    public readonly struct Playable
    {
        internal readonly PlayableNode Node;

        internal Playable(PlayableNode node)
        {
            Node = node;
        }

        public PlayableGraph GetGraph() => Node.Graph;
        public double GetTime() => Node.Time;
        public int GetInputCount() => Node.Inputs.Count;
        public Playable GetInput(int inputIndex) => new Playable(Node.Inputs[inputIndex]);
        public float GetInputWeight(int inputIndex) => Node.Weights[inputIndex];
    }

    public readonly struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        private readonly PlayableNode _node;

        private ScriptPlayable(PlayableNode node)
        {
            _node = node;
        }

        /// <summary>
        /// The behaviour is a copy of the template, as Unity copies its serialized values.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template)
        {
            var behaviour = template is PlayableBehaviour source ? (T)source.Clone() : new T();
            var node = new PlayableNode { Graph = graph, Behaviour = behaviour };
            graph.Nodes.Add(node);
            return new ScriptPlayable<T>(node);
        }

        /// <summary>
        /// Inputs are connected by the player.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount) => Create(graph, null);

        public T GetBehaviour() => (T)_node.Behaviour;
        public double GetTime() => _node.Time;
        public double GetDuration() => _node.Duration;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable(playable._node);
        public static explicit operator ScriptPlayable<T>(Playable playable) => new ScriptPlayable<T>(playable.Node);
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    /// <summary>
    /// The host's Timeline player. Play builds the graph as Timeline does: each track's mixer first,
    /// then each clip's playable as the mixer's input in clip order. Each evaluation gives every
    /// clip its local time and weight (1 alone, a linear cross-fade where two overlap, 0 outside
    /// its start to its end, the end excluded) and calls the mixer's ProcessFrame with the bound
    /// object. While playing, each frame moves time on, holding at the end.
    /// </summary>
    public class PlayableDirector : MonoBehaviour
    {
        private readonly Dictionary<TrackAsset, Object> _bindings = new Dictionary<TrackAsset, Object>();
        private readonly List<(TrackAsset track, TimelineClip[] clips, PlayableNode mixer)> _mixers = new List<(TrackAsset, TimelineClip[], PlayableNode)>();
        private PlayableGraph _graph;

        public TimelineAsset playableAsset;
        public double time;

        public void SetGenericBinding(Object key, Object value) => _bindings[(TrackAsset)key] = value;

        public void Play()
        {
            _graph = new PlayableGraph();
            _mixers.Clear();
            foreach (var track in playableAsset.GetOutputTracks())
            {
                var clips = track.GetClips().ToArray();
                var mixer = track.CreateTrackMixer(_graph, gameObject, clips.Length).Node;
                foreach (var clip in clips)
                {
                    var input = ((PlayableAsset)clip.asset).CreatePlayable(_graph, gameObject).Node;
                    input.Duration = clip.duration;
                    mixer.Inputs.Add(input);
                    mixer.Weights.Add(0);
                }

                _mixers.Add((track, clips, mixer));
            }

            Evaluate();
        }

        public void Evaluate()
        {
            _graph.Root.Time = time;
            foreach (var (track, clips, mixer) in _mixers)
            {
                for (var i = 0; i < clips.Length; i++)
                {
                    mixer.Inputs[i].Time = Math.Clamp(time - clips[i].start, 0, clips[i].duration);
                    mixer.Weights[i] = Weight(clips[i], clips);
                }

                _bindings.TryGetValue(track, out var binding);
                ((PlayableBehaviour)mixer.Behaviour).ProcessFrame(new Playable(mixer), default, binding);
            }
        }

        /// <summary>
        /// With no graph, as before Play or after a Stop, this throws on the null graph, whereas
        /// Unity's director lets a Stop happen while not playing.
        /// </summary>
        public void Stop()
        {
            foreach (var node in _graph.Nodes)
            {
                (node.Behaviour as PlayableBehaviour)?.OnGraphStop(new Playable(node));
            }

            _graph = null;
        }

        private float Weight(TimelineClip clip, TimelineClip[] clips)
        {
            if (time < clip.start || time >= clip.end)
            {
                return 0;
            }

            double weight = 1;
            foreach (var other in clips.Where(o => o != clip))
            {
                if (other.start < clip.start && other.end > clip.start)
                {
                    weight = Math.Min(weight, (time - clip.start) / (Math.Min(other.end, clip.end) - clip.start));
                }

                if (other.start > clip.start && other.start < clip.end && other.end > clip.end)
                {
                    weight = Math.Min(weight, (clip.end - time) / (clip.end - other.start));
                }
            }

            return (float)weight;
        }

        private void Update()
        {
            if (_graph != null)
            {
                time = Math.Min(time + Time.deltaTime, _mixers.SelectMany(m => m.clips).Max(c => c.end));
                Evaluate();
            }
        }
    }
}
