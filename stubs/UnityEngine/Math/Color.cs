// Stand-in for Unity's UnityEngine.Color (headless engine stand-in).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>An RGBA colour with float channels, normally in 0..1.</summary>
    [Serializable]
    public struct Color : IEquatable<Color>, IFormattable
    {
        private const float EqualitySqrThreshold = 1e-10f;

        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>An opaque colour (alpha 1).</summary>
        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = 1f;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);
        /// <summary>Unity's yellow, RGBA(1, 235/255, 4/255, 1).</summary>
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);

        /// <summary>Blend from a (t = 0) to b (t = 1), all four channels; t is clamped to 0..1.</summary>
        public static Color Lerp(Color a, Color b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Color LerpUnclamped(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static Color operator +(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        public static Color operator -(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
        /// <summary>Channel by channel product (tinting).</summary>
        public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
        public static Color operator *(Color a, float d) => new Color(a.r * d, a.g * d, a.b * d, a.a * d);
        public static Color operator *(float d, Color a) => new Color(a.r * d, a.g * d, a.b * d, a.a * d);
        public static Color operator /(Color a, float d) => new Color(a.r / d, a.g / d, a.b / d, a.a / d);

        /// <summary>Approximate: true when the four channels differ by less than about 1e-5 in total length.</summary>
        public static bool operator ==(Color lhs, Color rhs)
        {
            float dr = lhs.r - rhs.r, dg = lhs.g - rhs.g, db = lhs.b - rhs.b, da = lhs.a - rhs.a;
            return dr * dr + dg * dg + db * db + da * da < EqualitySqrThreshold;
        }

        public static bool operator !=(Color lhs, Color rhs) => !(lhs == rhs);

        public bool Equals(Color other)
        {
            return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        }

        public override bool Equals(object other)
        {
            return other is Color c && Equals(c);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        /// <summary>Formats as "RGBA(1.000, 1.000, 1.000, 1.000)".</summary>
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
            if (string.IsNullOrEmpty(format)) format = "F3";
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            return "RGBA(" + Mathf.FormatComponent(r, format, formatProvider) + ", " + Mathf.FormatComponent(g, format, formatProvider) + ", "
                + Mathf.FormatComponent(b, format, formatProvider) + ", " + Mathf.FormatComponent(a, format, formatProvider) + ")";
        }
    }
}
