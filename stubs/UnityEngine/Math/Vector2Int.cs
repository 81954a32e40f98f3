// Stand-in for Unity's UnityEngine.Vector2Int (headless engine stand-in).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A 2D vector with int components; converts implicitly to Vector2.</summary>
    [Serializable]
    public struct Vector2Int : IEquatable<Vector2Int>, IFormattable
    {
        /// <summary>
        /// Public fields here; Unity's Vector2Int makes x and y properties over private fields.
        /// </summary>
        public int x;
        public int y;

        public Vector2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Unity also has up, down, left, right and arithmetic operators, which this stub lacks.
        /// </summary>
        public static Vector2Int zero => new Vector2Int(0, 0);
        public static Vector2Int one => new Vector2Int(1, 1);

        public static bool operator ==(Vector2Int a, Vector2Int b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2Int a, Vector2Int b) => !(a == b);

        public static implicit operator Vector2(Vector2Int v) => new Vector2(v.x, v.y);

        public bool Equals(Vector2Int other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object other)
        {
            return other is Vector2Int v && Equals(v);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        /// <summary>Formats as "(4, 7)".</summary>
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
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            return "(" + x.ToString(format, formatProvider) + ", " + y.ToString(format, formatProvider) + ")";
        }
    }
}
