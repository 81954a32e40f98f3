// Stand-in for Unity's UnityEngine.Vector2 (headless engine stand-in).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A 2D vector or point with float components (x right, y up). Converts implicitly to and
    /// from Vector3: to Vector3 with z = 0, from Vector3 by dropping z.
    /// </summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>, IFormattable
    {
        private const float NormalizeThreshold = 1e-5f;
        private const float EqualitySqrThreshold = 1e-10f;

        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 one => new Vector2(1f, 1f);
        public static Vector2 up => new Vector2(0f, 1f);
        public static Vector2 down => new Vector2(0f, -1f);
        public static Vector2 left => new Vector2(-1f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);

        public float sqrMagnitude => x * x + y * y;

        /// <summary>
        /// Squares are summed in double here, while Unity sums them in float; for x = 2e19 and y =
        /// 0, Unity's x * x overflows float to infinity and so gives an infinite magnitude, where
        /// this stub gives 2e19.
        /// </summary>
        public float magnitude => (float)Math.Sqrt((double)x * x + (double)y * y);

        /// <summary>The same direction with length 1, or zero when the vector is nearly zero.</summary>
        public Vector2 normalized
        {
            get
            {
                float length = magnitude;
                return length > NormalizeThreshold ? this / length : zero;
            }
        }

        public void Normalize()
        {
            this = normalized;
        }

        public static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (a - b).magnitude;
        }

        /// <summary>Straight-line blend from a (t = 0) to b (t = 1); t is clamped to 0..1.</summary>
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        /// <summary>Approximate: true when the difference is shorter than about 1e-5.</summary>
        public static bool operator ==(Vector2 a, Vector2 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            return dx * dx + dy * dy < EqualitySqrThreshold;
        }

        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public bool Equals(Vector2 other)
        {
            return x.Equals(other.x) && y.Equals(other.y);
        }

        public override bool Equals(object other)
        {
            return other is Vector2 v && Equals(v);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        /// <summary>Formats as "(1.00, 2.00)".</summary>
        public override string ToString()
        {
            return ToString(null, null);
        }

        public string ToString(string format)
        {
            return ToString(format, null);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format)) format = "F2";
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            return "(" + Mathf.FormatComponent(x, format, formatProvider) + ", " + Mathf.FormatComponent(y, format, formatProvider) + ")";
        }
    }
}
