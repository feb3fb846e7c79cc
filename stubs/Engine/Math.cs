// Stand-in for UnityEngine's Vector2, Vector3, Quaternion, Mathf and Random: plain float arithmetic.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        internal Vector2(float x, float y)
        {
            this.x = x; this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        // Unity rounds halves to the even number, as Math.Round does.
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : (value > 1f ? 1f : value);
        }
    }

    public static class Random
    {
        private static readonly System.Random Rng = new System.Random();

        // A random int in [min, max); min when max <= min.
        public static int Range(int min, int max)
        {
            return max <= min ? min : Rng.Next(min, max);
        }
    }
}
