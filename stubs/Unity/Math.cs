// Stand-in for Unity's value types and maths (UnityEngine): as Unity defines them, with the
// members the scripts call. Rotations are worked out with System.Numerics, whose Euler order and
// products are Unity's.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 way = target - current;
            float length = way.magnitude;
            return length <= maxDistanceDelta || length == 0 ? target : current + way / length * maxDistanceDelta;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        internal N.Vector3 Numeric => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        const float Deg = MathF.PI / 180;
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>z degrees about z, then x about x, then y about y.</summary>
        public static Quaternion Euler(Vector3 euler) => From(N.Quaternion.CreateFromYawPitchRoll(euler.y * Deg, euler.x * Deg, euler.z * Deg));

        /// <summary>Each angle in [0, 360).</summary>
        public Vector3 eulerAngles => new Vector3(
            Mathf.Repeat(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1)) / Deg, 360),
            Mathf.Repeat(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) / Deg, 360),
            Mathf.Repeat(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) / Deg, 360));

        /// <summary>A zero quaternion gives identity.</summary>
        public Quaternion normalized => Numeric.Length() == 0 ? identity : From(N.Quaternion.Normalize(Numeric));

        public static Quaternion Inverse(Quaternion q) => From(N.Quaternion.Inverse(q.Numeric));
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => From(N.Quaternion.Slerp(a.Numeric, b.Numeric, Mathf.Clamp01(t)));

        /// <summary>
        /// A zero forward gives identity here with no message; Unity also returns identity but logs
        /// that the look rotation viewing vector is zero.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            if (forward.magnitude == 0)
                return identity;
            N.Vector3 f = N.Vector3.Normalize(forward.Numeric);
            N.Vector3 r = N.Vector3.Normalize(N.Vector3.Cross(upwards.Numeric, f));
            N.Vector3 u = N.Vector3.Cross(f, r);
            return From(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.Numeric * b.Numeric);
        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Numeric, q.Numeric));
        N.Quaternion Numeric => new N.Quaternion(x, y, z, w);
        static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        public static float Repeat(float t, float length) => Math.Clamp(t - MathF.Floor(t / length) * length, 0, length);
        public static float PingPong(float t, float length) => length - Math.Abs(Repeat(t, length * 2) - length);
    }
}
