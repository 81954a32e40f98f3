// Stand-in for Unity's UnityEngine.Bounds (headless engine stand-in).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box given by its center and extents (half its size on each axis).
    /// </summary>
    [Serializable]
    public struct Bounds : IEquatable<Bounds>, IFormattable
    {
        private Vector3 m_Center;
        private Vector3 m_Extents;

        /// <summary>A box around center with the given full size.</summary>
        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get => m_Center; set => m_Center = value; }

        /// <summary>Half the size on each axis.</summary>
        public Vector3 extents { get => m_Extents; set => m_Extents = value; }

        /// <summary>The full size on each axis (twice the extents).</summary>
        public Vector3 size
        {
            get => m_Extents * 2f;
            set => m_Extents = value * 0.5f;
        }

        /// <summary>The lowest corner; setting it keeps max fixed.</summary>
        public Vector3 min
        {
            get => m_Center - m_Extents;
            set => SetMinMax(value, max);
        }

        /// <summary>The highest corner; setting it keeps min fixed.</summary>
        public Vector3 max
        {
            get => m_Center + m_Extents;
            set => SetMinMax(min, value);
        }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        /// <summary>Grows the box just enough to hold point.</summary>
        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        /// <summary>Grows the box just enough to hold the other box.</summary>
        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        /// <summary>True when point lies inside or on the surface of the box.</summary>
        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y
                && point.z >= lo.z && point.z <= hi.z;
        }

        /// <summary>Approximate, using Vector3's == on center and extents.</summary>
        public static bool operator ==(Bounds lhs, Bounds rhs) => lhs.center == rhs.center && lhs.extents == rhs.extents;
        public static bool operator !=(Bounds lhs, Bounds rhs) => !(lhs == rhs);

        public bool Equals(Bounds other)
        {
            return m_Center.Equals(other.m_Center) && m_Extents.Equals(other.m_Extents);
        }

        public override bool Equals(object other)
        {
            return other is Bounds b && Equals(b);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(m_Center, m_Extents);
        }

        /// <summary>Formats as "Center: (0.00, 0.00, 0.00), Extents: (0.50, 0.50, 0.50)".</summary>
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
            return "Center: " + m_Center.ToString(format, formatProvider) + ", Extents: " + m_Extents.ToString(format, formatProvider);
        }
    }
}
