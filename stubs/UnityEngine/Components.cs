// Stand-in for Unity's audio, animation, canvas, URP rendering and TextMeshPro components: each
// holds the state the game sets, for the host to read. An AudioSource plays after its delay; the
// mixer keeps the snapshot it moves to and the time it takes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        private float? _delay;

        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Playback never ends here: isPlaying stays true until Stop, whereas in Unity it turns
        /// false when a clip that does not loop finishes.
        /// </summary>
        public void Play() => (isPlaying, _delay) = (true, null);

        public void PlayDelayed(float delay) => _delay = delay;

        public void Stop() => (isPlaying, _delay) = (false, null);

        private void Update()
        {
            _delay -= Time.deltaTime;
            if (_delay <= 0)
            {
                Play();
            }
        }
    }

    public class Animator : Component
    {
        private readonly Dictionary<int, int> _integers = new Dictionary<int, int>();

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetInteger(int id, int value) => _integers[id] = value;

        public int GetInteger(int id) => _integers.TryGetValue(id, out var value) ? value : 0;
    }

    public class Canvas : Component
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
    }

    public class AudioMixer : Object
    {
        public AudioMixerSnapshot target { get; private set; }
        public float transitionTime { get; private set; }

        /// <summary>
        /// Moves toward the heaviest snapshot over timeToReach seconds.
        /// </summary>
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            // Unity blends the snapshots by their weights, but this stub keeps only the heaviest
            // one, and on a tie the first of them.
            target = snapshots[System.Array.IndexOf(weights, weights.Max())];
            transitionTime = timeToReach;
        }
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeComponent
    {
    }

    public class FloatParameter
    {
        public float value;
    }

    public class VolumeProfile
    {
        private readonly List<VolumeComponent> _components = new List<VolumeComponent>();

        public T Add<T>() where T : VolumeComponent, new()
        {
            var component = new T();
            _components.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent => (component = _components.OfType<T>().FirstOrDefault()) != null;
    }

    public class Volume : Component
    {
        public VolumeProfile profile = new VolumeProfile();
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Vignette : VolumeComponent
    {
        public FloatParameter intensity = new FloatParameter();
    }

    public class ChromaticAberration : VolumeComponent
    {
        public FloatParameter intensity = new FloatParameter();
    }

    public class Light2D : Component
    {
        public float intensity = 1;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
