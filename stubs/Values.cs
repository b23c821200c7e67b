// Stand-in for the Unity engine: vectors, maths, time, random numbers and the log.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new Vector2(0, 1);

        public float magnitude => (float)System.Math.Sqrt(x * x + y * y);

        // A zero vector stays zero.
        public Vector2 normalized => magnitude == 0 ? this : this * (1 / magnitude);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / System.Math.PI);

        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
        public static float Max(float a, float b) => System.Math.Max(a, b);
        public static float Pow(float f, float p) => (float)System.Math.Pow(f, p);
        /// <summary>
        /// Math.Clamp throws when min exceeds max, whereas Unity's Mathf.Clamp returns a value
        /// without throwing.
        /// </summary>
        public static int Clamp(int value, int min, int max) => System.Math.Clamp(value, min, max);
    }

    // Each frame is 0.02 s, for Update and FixedUpdate alike.
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    // A fixed seed, so that the same input plays the same way.
    public static class Random
    {
        static readonly System.Random random = new System.Random(1);

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 point;
                do
                {
                    point = new Vector2(Range(-1, 1), Range(-1, 1));
                }
                while (point.magnitude > 1);
                return point;
            }
        }

        public static float Range(float min, float max)
        {
            // NextDouble never reaches 1, so max is never returned, whereas Unity's float Range
            // includes max.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}

namespace Unity.Mathematics
{
    // Named only: as in Unity, it makes `Random` ambiguous beside UnityEngine's.
    public struct Random
    {
    }

#pragma warning disable CS8981 // Unity's own lower-case name
    public static class math
    {
        public static float clamp(float x, float a, float b) => System.Math.Max(a, System.Math.Min(b, x));
    }
}
