// Stands in for the Unity engine: its vectors, colours and maths.
using System;

namespace UnityEngine {
    public record struct Vector2(float x, float y) {
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        // The angle in degrees from one direction to the other, counter-clockwise positive.
        public static float SignedAngle(Vector2 from, Vector2 to) =>
            MathF.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) / Mathf.Deg2Rad;
    }

    /// <summary>
    /// == here compares components exactly, unlike Unity's Vector3 ==, which counts vectors closer
    /// than a tiny distance as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z) {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct Quaternion { }

    public record struct Color(float r, float g, float b, float a = 1);

    public static class Mathf {
        public const float Deg2Rad = MathF.PI / 180;
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Round(float f) => MathF.Round(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
    }
}
