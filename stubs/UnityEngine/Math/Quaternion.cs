// Stand-in for Unity's UnityEngine.Quaternion (headless engine stand-in).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A rotation stored as a unit quaternion (x, y, z, w). Angles are in degrees; Euler angles
    /// rotate about Z first, then X, then Y, and a positive angle turns clockwise when looking
    /// down the axis towards the origin (Unity's left-handed convention).
    /// </summary>
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>, IFormattable
    {
        // == treats two rotations as the same when their dot product exceeds 1 minus this.
        private const float DotEqualityEpsilon = 1e-6f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>No rotation: (0, 0, 0, 1).</summary>
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>
        /// Rotation of z degrees about Z, then x about X, then y about Y (each about the fixed
        /// world axes).
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion qx = AxisRotation(x, 1, 0, 0);
            Quaternion qy = AxisRotation(y, 0, 1, 0);
            Quaternion qz = AxisRotation(z, 0, 0, 1);
            // The rightmost factor acts first.
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        /// <summary>
        /// The rotation that turns Vector3.forward to point along forward and keeps Vector3.up
        /// as close to upwards as possible. A zero forward gives identity; when forward is
        /// parallel to upwards, the shortest turn from Vector3.forward to forward is used.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            double fx = forward.x, fy = forward.y, fz = forward.z;
            double fLen = Math.Sqrt(fx * fx + fy * fy + fz * fz);
            if (fLen < 1e-12) return identity;
            fx /= fLen; fy /= fLen; fz /= fLen;

            // right = upwards x forward
            double rx = upwards.y * fz - upwards.z * fy;
            double ry = upwards.z * fx - upwards.x * fz;
            double rz = upwards.x * fy - upwards.y * fx;
            double rLen = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            if (rLen < 1e-6)
            {
                return ShortestArcFromForward(fx, fy, fz);
            }
            rx /= rLen; ry /= rLen; rz /= rLen;

            // up = forward x right
            double ux = fy * rz - fz * ry;
            double uy = fz * rx - fx * rz;
            double uz = fx * ry - fy * rx;

            // Columns of the rotation matrix are right, up and forward.
            return FromMatrix(rx, ux, fx, ry, uy, fy, rz, uz, fz);
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        // The shortest rotation taking (0, 0, 1) to the unit vector (fx, fy, fz).
        private static Quaternion ShortestArcFromForward(double fx, double fy, double fz)
        {
            if (fz < -1.0 + 1e-9)
            {
                // Pointing straight back: half a turn about the up axis.
                return new Quaternion(0f, 1f, 0f, 0f);
            }
            // Axis (0,0,1) x f = (-fy, fx, 0); half-angle form with w = 1 + cos(angle).
            double qx = -fy, qy = fx, qz = 0.0, qw = 1.0 + fz;
            double len = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            return new Quaternion((float)(qx / len), (float)(qy / len), (float)(qz / len), (float)(qw / len));
        }

        // The unit quaternion of the rotation matrix with rows (m00 m01 m02), (m10 m11 m12), (m20 m21 m22).
        private static Quaternion FromMatrix(double m00, double m01, double m02, double m10, double m11, double m12,
            double m20, double m21, double m22)
        {
            double qx, qy, qz, qw;
            double trace = m00 + m11 + m22;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0; // 4w
                qw = 0.25 * s;
                qx = (m21 - m12) / s;
                qy = (m02 - m20) / s;
                qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0; // 4x
                qw = (m21 - m12) / s;
                qx = 0.25 * s;
                qy = (m01 + m10) / s;
                qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0; // 4y
                qw = (m02 - m20) / s;
                qx = (m01 + m10) / s;
                qy = 0.25 * s;
                qz = (m12 + m21) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0; // 4z
                qw = (m10 - m01) / s;
                qx = (m02 + m20) / s;
                qy = (m12 + m21) / s;
                qz = 0.25 * s;
            }
            double len = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            return new Quaternion((float)(qx / len), (float)(qy / len), (float)(qz / len), (float)(qw / len));
        }

        private static Quaternion AxisRotation(double degrees, double ax, double ay, double az)
        {
            double half = degrees * Math.PI / 360.0;
            double s = Math.Sin(half);
            return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(half));
        }

        /// <summary>The opposite rotation, so that q * Inverse(q) is identity.</summary>
        public static Quaternion Inverse(Quaternion rotation)
        {
            double normSq = (double)rotation.x * rotation.x + (double)rotation.y * rotation.y
                + (double)rotation.z * rotation.z + (double)rotation.w * rotation.w;
            if (normSq <= 0.0) return rotation;
            double inv = 1.0 / normSq;
            return new Quaternion((float)(-rotation.x * inv), (float)(-rotation.y * inv), (float)(-rotation.z * inv),
                (float)(rotation.w * inv));
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        /// <summary>
        /// The Euler angles in degrees, each in 0..360, such that Euler(eulerAngles) gives this
        /// rotation. Setting it replaces the rotation with Euler(value).
        /// </summary>
        public Vector3 eulerAngles
        {
            get => ToEulerDegrees();
            set => this = Euler(value);
        }

        private Vector3 ToEulerDegrees()
        {
            double qx = x, qy = y, qz = z, qw = w;
            double norm = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            if (norm < 1e-12) return Vector3.zero;
            qx /= norm; qy /= norm; qz /= norm; qw /= norm;

            // Rotation matrix entries; the matrix equals Ry(y) * Rx(x) * Rz(z), so
            // m12 = -sin(x), m02 / m22 = tan(y) and m10 / m11 = tan(z).
            double m00 = 1.0 - 2.0 * (qy * qy + qz * qz);
            double m02 = 2.0 * (qx * qz + qy * qw);
            double m10 = 2.0 * (qx * qy + qz * qw);
            double m11 = 1.0 - 2.0 * (qx * qx + qz * qz);
            double m12 = 2.0 * (qy * qz - qx * qw);
            double m20 = 2.0 * (qx * qz - qy * qw);
            double m22 = 1.0 - 2.0 * (qx * qx + qy * qy);

            double sinX = Math.Clamp(-m12, -1.0, 1.0);
            double ex, ey, ez;
            if (Math.Abs(sinX) < 0.9999995)
            {
                ex = Math.Asin(sinX);
                ey = Math.Atan2(m02, m22);
                ez = Math.Atan2(m10, m11);
            }
            else
            {
                // Looking straight up or down: Y and Z turn about the same line, so put it all in Y.
                ex = sinX > 0 ? Math.PI / 2 : -Math.PI / 2;
                ey = Math.Atan2(-m20, m00);
                ez = 0.0;
            }

            return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
        }

        private static float WrapDegrees(double radians)
        {
            double degrees = radians * (180.0 / Math.PI);
            degrees %= 360.0;
            if (degrees < 0.0) degrees += 360.0;
            if (degrees == 0.0) degrees = 0.0; // no negative zero
            float result = (float)degrees;
            return result >= 360f ? 0f : result;
        }

        /// <summary>The rotation rhs followed by lhs.</summary>
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        /// <summary>Rotates point by the rotation (assumed unit length).</summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float qx = rotation.x, qy = rotation.y, qz = rotation.z, qw = rotation.w;
            float xx = qx * qx, yy = qy * qy, zz = qz * qz;
            float xy = qx * qy, xz = qx * qz, yz = qy * qz;
            float wx = qw * qx, wy = qw * qy, wz = qw * qz;
            return new Vector3(
                (1f - 2f * (yy + zz)) * point.x + 2f * (xy - wz) * point.y + 2f * (xz + wy) * point.z,
                2f * (xy + wz) * point.x + (1f - 2f * (xx + zz)) * point.y + 2f * (yz - wx) * point.z,
                2f * (xz - wy) * point.x + 2f * (yz + wx) * point.y + (1f - 2f * (xx + yy)) * point.z);
        }

        /// <summary>
        /// Approximate: true when the dot product exceeds 1 - 1e-6. Note q and -q, which are the
        /// same rotation, do not compare equal.
        /// </summary>
        public static bool operator ==(Quaternion lhs, Quaternion rhs)
        {
            return Dot(lhs, rhs) > 1f - DotEqualityEpsilon;
        }

        public static bool operator !=(Quaternion lhs, Quaternion rhs) => !(lhs == rhs);

        /// <summary>Exact componentwise equality (unlike ==).</summary>
        public bool Equals(Quaternion other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        }

        public override bool Equals(object other)
        {
            return other is Quaternion q && Equals(q);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z, w);
        }

        /// <summary>Formats as "(0.00000, 0.00000, 0.00000, 1.00000)".</summary>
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
            if (string.IsNullOrEmpty(format)) format = "F5";
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            return "(" + Mathf.FormatComponent(x, format, formatProvider) + ", " + Mathf.FormatComponent(y, format, formatProvider) + ", "
                + Mathf.FormatComponent(z, format, formatProvider) + ", " + Mathf.FormatComponent(w, format, formatProvider) + ")";
        }
    }
}
