// Stand-in for Unity's AnimationCurve and Keyframe: cubic Hermite between keys by their tangents,
// held at the first and last key's values outside them.
using System.Linq;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = outTangent = 0;
        }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] _keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            _keys = keys.OrderBy(k => k.time).ToArray();
        }

        public Keyframe[] keys => (Keyframe[])_keys.Clone();

        /// <summary>
        /// Flat tangents at both ends.
        /// </summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
            {
                return 0;
            }

            for (var i = 1; i < _keys.Length; i++)
            {
                Keyframe a = _keys[i - 1], b = _keys[i];
                if (time > a.time && time < b.time)
                {
                    float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
                    return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt
                        + (3 * s2 - 2 * s3) * b.value + (s3 - s2) * b.inTangent * dt;
                }
            }

            return time <= _keys[0].time ? _keys[0].value : _keys.Last(k => k.time <= time).value;
        }

        /// <summary>
        /// Weight 0 gives both tangents the mean of the slopes to the neighbouring keys; weight 1
        /// keeps each side's own slope.
        /// </summary>
        public void SmoothTangents(int index, float weight)
        {
            var key = _keys[index];
            float? before = index > 0 ? Slope(_keys[index - 1], key) : (float?)null;
            float? after = index < _keys.Length - 1 ? Slope(key, _keys[index + 1]) : (float?)null;
            var mean = ((before ?? after ?? 0) + (after ?? before ?? 0)) / 2;
            _keys[index].inTangent = mean + ((before ?? mean) - mean) * weight;
            _keys[index].outTangent = mean + ((after ?? mean) - mean) * weight;
        }

        private static float Slope(Keyframe a, Keyframe b) => (b.value - a.value) / (b.time - a.time);
    }
}
