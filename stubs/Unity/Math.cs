// Stand-in for the Unity engine: vectors, rotations, colours, gradients, random numbers and time.
using System;
using SN = System.Numerics;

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

        internal Vector3(SN.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal SN.Vector3 N => new(x, y, z);
        internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;

        public float magnitude => N.Length();
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float SqrMagnitude(Vector3 v) => v.N.LengthSquared();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.N - b.N);
        public static Vector3 operator *(Vector3 a, float d) => new(a.N * d);
        /// <summary>
        /// Exact comparison here; Unity's Vector3 == counts vectors within a tiny distance of each
        /// other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.N == b.N;
        public static bool operator !=(Vector3 a, Vector3 b) => a.N != b.N;
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => N.GetHashCode();
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        Quaternion(SN.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
        SN.Quaternion N => new(x, y, z, w);

        public static Quaternion identity => new(0, 0, 0, 1);

        /// <summary>Rotates z degrees about z, then x about x, then y about y, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            new(SN.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));

        public static Quaternion LookRotation(Vector3 forward)
        {
            // A zero forward normalizes to NaN components here, while Unity returns the identity
            // rotation.
            var f = SN.Vector3.Normalize(forward.N);
            var right = SN.Vector3.Cross(SN.Vector3.UnitY, f);
            // Looking straight up or down: the x axis stays the right-hand side.
            right = right.LengthSquared() < 1e-12f ? SN.Vector3.UnitX : SN.Vector3.Normalize(right);
            var up = SN.Vector3.Cross(f, right);
            return new(SN.Quaternion.CreateFromRotationMatrix(new SN.Matrix4x4(
                right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }

        internal static Quaternion Inverse(Quaternion q) => new(SN.Quaternion.Inverse(q.N));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.N * b.N);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new(SN.Vector3.Transform(v.N, q.N));
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new(1, 0, 0);
        public static Color green => new(0, 1, 0);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time)
        {
            this.color = color;
            this.time = time;
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new(new Color(1, 1, 1), 0), new(new Color(1, 1, 1), 1) };

        /// <summary>Linear interpolation between the keys around time; ends hold their key's colour.</summary>
        public Color Evaluate(float time)
        {
            var keys = colorKeys;
            if (time <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time > keys[i].time) continue;
                var (from, to) = (keys[i - 1], keys[i]);
                float t = (time - from.time) / (to.time - from.time);
                return new Color(from.color.r + (to.color.r - from.color.r) * t, from.color.g + (to.color.g - from.color.g) * t,
                    from.color.b + (to.color.b - from.color.b) * t, from.color.a + (to.color.a - from.color.a) * t);
            }
            return keys[^1].color;
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp returns a value without
        /// throwing.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
    }

    public static class Random
    {
        static System.Random generator = new();

        public static void InitState(int seed) => generator = new System.Random(seed);
        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
        /// <summary>
        /// NextDouble stays below 1, so max is never returned here, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }
}
