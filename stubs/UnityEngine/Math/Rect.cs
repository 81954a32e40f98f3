// Stand-in for Unity's UnityEngine.Rect (headless engine stand-in).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned 2D rectangle given by its minimum corner (x, y) and its width and height.
    /// Setting xMin/yMin moves that edge and keeps the opposite edge where it was; setting
    /// xMax/yMax changes the width or height.
    /// </summary>
    [Serializable]
    public struct Rect : IEquatable<Rect>, IFormattable
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        public Rect(Vector2 position, Vector2 size)
        {
            m_XMin = position.x;
            m_YMin = position.y;
            m_Width = size.x;
            m_Height = size.y;
        }

        public Rect(Rect source)
        {
            m_XMin = source.m_XMin;
            m_YMin = source.m_YMin;
            m_Width = source.m_Width;
            m_Height = source.m_Height;
        }

        public static Rect zero => new Rect(0f, 0f, 0f, 0f);

        public float x { get => m_XMin; set => m_XMin = value; }
        public float y { get => m_YMin; set => m_YMin = value; }
        public float width { get => m_Width; set => m_Width = value; }
        public float height { get => m_Height; set => m_Height = value; }

        /// <summary>(x, y); setting it moves the rectangle without resizing it.</summary>
        public Vector2 position
        {
            get => new Vector2(m_XMin, m_YMin);
            set { m_XMin = value.x; m_YMin = value.y; }
        }

        /// <summary>(width, height).</summary>
        public Vector2 size
        {
            get => new Vector2(m_Width, m_Height);
            set { m_Width = value.x; m_Height = value.y; }
        }

        /// <summary>The middle point; setting it moves the rectangle without resizing it.</summary>
        public Vector2 center
        {
            get => new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f);
            set
            {
                m_XMin = value.x - m_Width / 2f;
                m_YMin = value.y - m_Height / 2f;
            }
        }

        /// <summary>(xMin, yMin); setting it keeps the maximum corner fixed.</summary>
        public Vector2 min
        {
            get => new Vector2(xMin, yMin);
            set { xMin = value.x; yMin = value.y; }
        }

        /// <summary>(xMax, yMax); setting it keeps the minimum corner fixed.</summary>
        public Vector2 max
        {
            get => new Vector2(xMax, yMax);
            set { xMax = value.x; yMax = value.y; }
        }

        public float xMin
        {
            get => m_XMin;
            set
            {
                float oldMax = xMax;
                m_XMin = value;
                m_Width = oldMax - m_XMin;
            }
        }

        public float yMin
        {
            get => m_YMin;
            set
            {
                float oldMax = yMax;
                m_YMin = value;
                m_Height = oldMax - m_YMin;
            }
        }

        public float xMax
        {
            get => m_XMin + m_Width;
            set => m_Width = value - m_XMin;
        }

        public float yMax
        {
            get => m_YMin + m_Height;
            set => m_Height = value - m_YMin;
        }

        /// <summary>
        /// True when point lies inside, counting the minimum edges but not the maximum ones.
        /// Rectangles with negative width or height are treated as their flipped equivalents.
        /// </summary>
        public bool Contains(Vector2 point)
        {
            float left = Math.Min(xMin, xMax), right = Math.Max(xMin, xMax);
            float bottom = Math.Min(yMin, yMax), top = Math.Max(yMin, yMax);
            return point.x >= left && point.x < right && point.y >= bottom && point.y < top;
        }

        public static bool operator ==(Rect lhs, Rect rhs) => lhs.Equals(rhs);
        public static bool operator !=(Rect lhs, Rect rhs) => !lhs.Equals(rhs);

        public bool Equals(Rect other)
        {
            return m_XMin.Equals(other.m_XMin) && m_YMin.Equals(other.m_YMin)
                && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height);
        }

        public override bool Equals(object other)
        {
            return other is Rect r && Equals(r);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(m_XMin, m_YMin, m_Width, m_Height);
        }

        /// <summary>Formats as "(x:0.00, y:0.00, width:1.00, height:1.00)".</summary>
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
            return "(x:" + Mathf.FormatComponent(x, format, formatProvider) + ", y:" + Mathf.FormatComponent(y, format, formatProvider)
                + ", width:" + Mathf.FormatComponent(width, format, formatProvider) + ", height:" + Mathf.FormatComponent(height, format, formatProvider) + ")";
        }
    }
}
