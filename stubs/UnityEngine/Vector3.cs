// Stands in for the Unity engine's vectors and rotations: y up, z forward, Euler angles applied z,
// then x, then y. System.Numerics does the arithmetic.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// This stub has no == operator; Unity's Vector3 has one that treats very close vectors as
    /// equal.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }

        internal static Vector3 From(N.Vector3 v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return From(a.n + b.n); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return From(a.n - b.n); }

        public static Vector3 operator *(Vector3 a, float d) { return From(a.n * d); }

        /// <summary>
        /// Turns current toward target by at most maxRadiansDelta, its length moving by at most
        /// maxMagnitudeDelta. A zero target leaves current as it is; an opposite one turns about up.
        /// </summary>
        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            N.Vector3 c = current.n, t = target.n;
            if (t == N.Vector3.Zero)
            {
                return current;
            }
            float angle = MathF.Acos(Math.Clamp(N.Vector3.Dot(N.Vector3.Normalize(c), N.Vector3.Normalize(t)), -1f, 1f));
            N.Vector3 axis = N.Vector3.Cross(c, t);
            if (axis.LengthSquared() < 1e-12f)
            {
                axis = N.Vector3.UnitY;
            }
            N.Quaternion turn = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), Math.Min(angle, maxRadiansDelta));
            float length = c.Length() + Math.Clamp(t.Length() - c.Length(), -maxMagnitudeDelta, maxMagnitudeDelta);
            return From(N.Vector3.Transform(N.Vector3.Normalize(c), turn) * length);
        }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        internal N.Quaternion q;

        const float Deg = 180f / MathF.PI;

        public static Quaternion identity { get { return new Quaternion { q = N.Quaternion.Identity }; } }

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(euler.y / Deg, euler.x / Deg, euler.z / Deg) };
        }

        public Vector3 eulerAngles
        {
            get
            {
                float x = MathF.Asin(Math.Clamp(-2f * (q.Y * q.Z - q.W * q.X), -1f, 1f));
                float y = MathF.Atan2(2f * (q.X * q.Z + q.W * q.Y), 1f - 2f * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2f * (q.X * q.Y + q.W * q.Z), 1f - 2f * (q.X * q.X + q.Z * q.Z));
                return new Vector3((x * Deg + 360f) % 360f, (y * Deg + 360f) % 360f, (z * Deg + 360f) % 360f);
            }
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            N.Vector3 z = N.Vector3.Normalize(forward.n);
            N.Vector3 x = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, z));
            N.Vector3 y = N.Vector3.Cross(z, x);
            N.Matrix4x4 m = new N.Matrix4x4(x.X, x.Y, x.Z, 0f, y.X, y.Y, y.Z, 0f, z.X, z.Y, z.Z, 0f, 0f, 0f, 0f, 1f);
            return new Quaternion { q = N.Quaternion.CreateFromRotationMatrix(m) };
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }

        public static Vector3 operator *(Quaternion a, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.n, a.q)); }
    }
}
