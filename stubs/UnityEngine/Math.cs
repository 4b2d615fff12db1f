// Stand-in for UnityEngine's value types and helpers: Vector3, Vector2, Quaternion, Color, Rect, Bounds,
// Mathf, Random and Time (a fixed 1/60 s frame).
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public float magnitude
        {
            get { return MathF.Sqrt(x * x + y * y + z * z); }
        }

        public void Normalize()
        {
            float length = magnitude;
            this = length > 1e-5f ? this / length : new Vector3();
        }

        internal static Vector3 scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector2
    {
        public float x, y;

        /// <summary>
        /// Internal here, while Unity's Vector2(float, float) constructor is public.
        /// </summary>
        internal Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude
        {
            get { return MathF.Sqrt(x * x + y * y); }
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        /// <summary>
        /// Internal here, as is identity below, while both are public in Unity.
        /// </summary>
        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        internal static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        static Quaternion axis(float x, float y, float z, float degrees)
        {
            float half = degrees * MathF.PI / 360;
            float s = MathF.Sin(half);
            return new Quaternion(x * s, y * s, z * s, MathF.Cos(half));
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return axis(0, 1, 0, euler.y) * axis(1, 0, 0, euler.x) * axis(0, 0, 1, euler.z);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float sinX = Math.Clamp(-2 * (y * z - w * x), -1, 1);
                float ex = MathF.Asin(sinX);
                float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(degrees(ex), degrees(ey), degrees(ez));
            }
        }

        static float degrees(float radians)
        {
            return (radians * 180 / MathF.PI + 360) % 360;
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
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

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }

        public static Color black
        {
            get { return new Color(0, 0, 0, 1); }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
    }

    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Unity treats max as inclusive; NextDouble stays below 1, so max is reached here only
        /// through float rounding.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float value
        {
            get { return (float)random.NextDouble(); }
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Unity reports the measured duration of the previous frame; this value never varies,
            // so time-based motion advances the same amount each frame.
            get { return 1f / 60; }
        }
    }
}
