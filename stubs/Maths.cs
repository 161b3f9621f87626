// Stand-in for the Unity engine's vector and rotation maths, with only the members that the scripts,
// the example and the tests call. The scripts turn things about z alone, so a Quaternion here only
// ever holds a turn about z.
using System;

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

        public static Vector2 up { get { return new Vector2(0f, 1f); } }

        /// <summary>
        /// Unsigned angle in degrees; a zero vector counts as perpendicular to everything.
        /// </summary>
        public static float Angle(Vector2 from, Vector2 to)
        {
            double lengths = Math.Sqrt((from.x * from.x + from.y * from.y) * (to.x * to.x + to.y * to.y));
            double cosine = lengths > 1e-10 ? (from.x * to.x + from.y * to.y) / lengths : 0.0;
            return (float)(Math.Acos(Math.Clamp(cosine, -1.0, 1.0)) * Mathf.Rad2Deg);
        }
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

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized
        {
            get
            {
                float length = magnitude;
                return length > 1e-5f ? this * (1f / length) : zero;
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Quaternion
    {
        public float z;
        public float w;

        public static Quaternion identity { get { return new Quaternion { w = 1f }; } }

        /// <summary>
        /// The turn of euler.z degrees about z.
        /// </summary>
        public static Quaternion Euler(Vector3 euler)
        {
            double half = euler.z / Mathf.Rad2Deg / 2.0;
            return new Quaternion { z = (float)Math.Sin(half), w = (float)Math.Cos(half) };
        }

        public Vector3 eulerAngles
        {
            get
            {
                float degrees = 2f * Mathf.Rad2Deg * Mathf.Atan2(z, w);
                return new Vector3(0f, 0f, (degrees % 360f + 360f) % 360f);
            }
        }

        /// <summary>
        /// Where this turn takes the up axis (0, 1, 0).
        /// </summary>
        internal Vector3 up { get { return new Vector3(-2f * z * w, w * w - z * z, 0f); } }
    }
}
