// Stand-in for Unity's value types and static services: Vector2, Vector3, Quaternion (Unity's
// Z-X-Y Euler order), Color, Mathf, Random, Time, Debug (to the console) and Application.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        /// <summary>
        /// t is clamped to 0..1.
        /// </summary>
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        /// <summary>
        /// Unlike Unity, where this constructor is public, only the stub's own assembly can call
        /// it.
        /// </summary>
        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>
        /// Rotates about z, then x, then y, as Unity does.
        /// </summary>
        public static Quaternion Euler(Vector3 euler)
        {
            double half = Math.PI / 360;
            double cx = Math.Cos(euler.x * half), sx = Math.Sin(euler.x * half);
            double cy = Math.Cos(euler.y * half), sy = Math.Sin(euler.y * half);
            double cz = Math.Cos(euler.z * half), sz = Math.Sin(euler.z * half);
            return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
                (float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
        }

        /// <summary>
        /// Each angle in degrees, 0 to 360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                double ax = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
                double ay = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                double az = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
            }
        }

        private static float Degrees(double radians) => (float)((radians * 180 / Math.PI % 360 + 360) % 360);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0, 1);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);

        /// <summary>
        /// Halves round to even, as Unity's does.
        /// </summary>
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        /// <summary>
        /// max is exclusive.
        /// </summary>
        public static int Range(int min, int max) => Source.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// The value is fixed at 0.02 here, whereas Unity lets code set it.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
    }

    public enum LogType
    {
        Error,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);

        /// <summary>
        /// The context argument is ignored, while Unity uses it to highlight that object in the
        /// editor.
        /// </summary>
        public static void LogError(object message, Object context = null) => Write(LogType.Error, message);

        public static void LogException(Exception exception, Object context = null) => Write(LogType.Exception, exception);

        private static void Write(LogType type, object message)
        {
            Console.WriteLine($"[{type}] {message}");
            Application.Log(message.ToString(), type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event Action quitting;

        public static event LogCallback logMessageReceived;

        internal static void RaiseQuitting() => quitting?.Invoke();

        /// <summary>
        /// Every message gets an empty stack trace, while Unity hands logMessageReceived the
        /// exception's stack trace for exceptions.
        /// </summary>
        internal static void Log(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);
    }
}
