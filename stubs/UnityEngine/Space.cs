// Stand-in for the Unity engine's vectors, rotations and transforms (not the engine itself):
// only the members that src/ calls.
using System;
using System.Globalization;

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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        // Equal within a hundred-thousandth, as the engine compares them.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        /// <summary>
        /// Equals here is the approximate ==, unlike Unity, whose Equals compares x, y and z
        /// exactly. So Assert.Equal on two vectors passes when they lie within 1e-5 of each other.
        /// </summary>
        public override bool Equals(object other) => other is Vector3 v && this == v;
        /// <summary>
        /// A constant hash keeps vectors that count as equal within that tolerance from hashing
        /// apart; Unity's hash mixes the three components.
        /// </summary>
        public override int GetHashCode() => 0;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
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

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Turns +z to face forward, keeping the world's up: a turn about y, then a tilt about x.
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward == Vector3.zero)
            {
                return identity;
            }
            var f = forward.normalized;
            double yaw = Math.Atan2(f.x, f.z) / 2, pitch = -Math.Asin(f.y) / 2;
            return new Quaternion(0, (float)Math.Sin(yaw), 0, (float)Math.Cos(yaw)) * new Quaternion((float)Math.Sin(pitch), 0, 0, (float)Math.Cos(pitch));
        }

        // A straight blend along the shorter way, normalized.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            var q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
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
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(p.x, p.y, p.z);
        }
    }

    // A child keeps its offset from its parent as the parent moves; it doesn't turn with it.
    public class Transform : Component
    {
        Transform parentTransform;
        Vector3 offset;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? offset : parentTransform.position + offset; }
            set { offset = parentTransform == null ? value : value - parentTransform.position; }
        }

        // A new parent leaves the child where it is.
        public Transform parent
        {
            get
            {
                return parentTransform;
            }
            set
            {
                var world = position;
                parentTransform = value;
                position = world;
            }
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
    }
}
