// Stand-in for Unity's UnityEngine.AnimationCurve (headless engine stand-in).
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A curve through keys sorted by time. Between two keys it follows a cubic Hermite segment
    /// shaped by the outTangent of the left key and the inTangent of the right key (tangents equal
    /// to the segment's slope give a straight line; an infinite tangent holds the left value as a
    /// step). Before the first key and after the last the curve stays at that key's value.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        // Sorted by time; a serialized field so that Instantiate copies the keys.
        [SerializeField] private Keyframe[] m_Keys = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>
        /// A copy of the keys, sorted by time. Setting it replaces all keys (they are sorted by time).
        /// </summary>
        public Keyframe[] keys
        {
            get => (Keyframe[])Keys.Clone();
            set
            {
                // OrderBy is stable, so keys with equal times keep their given order.
                m_Keys = value == null ? new Keyframe[0] : value.OrderBy(k => k.time).ToArray();
            }
        }

        /// <summary>The number of keys.</summary>
        public int length => Keys.Length;

        private Keyframe[] Keys => m_Keys ?? (m_Keys = new Keyframe[0]);

        /// <summary>
        /// Adds a key at time with smooth tangents worked out from the keys beside it: the mean
        /// of the slopes to its neighbours, or the slope to its only neighbour at either end (0
        /// when it is the only key). Other keys keep their tangents. Returns the new key's index,
        /// or -1 (and adds nothing) when a key already sits at that time.
        /// </summary>
        public int AddKey(float time, float value)
        {
            int index = AddKey(new Keyframe(time, value));
            if (index < 0) return index;

            float slope = SmoothSlope(index);
            m_Keys[index].inTangent = slope;
            m_Keys[index].outTangent = slope;
            return index;
        }

        /// <summary>
        /// Adds key in time order and returns its index, or -1 (and adds nothing) when a key
        /// already sits at that time.
        /// </summary>
        public int AddKey(Keyframe key)
        {
            Keyframe[] old = Keys;
            int index = 0;
            while (index < old.Length && old[index].time < key.time) index++;
            if (index < old.Length && old[index].time == key.time) return -1;
            var grown = new Keyframe[old.Length + 1];
            Array.Copy(old, 0, grown, 0, index);
            grown[index] = key;
            Array.Copy(old, index, grown, index + 1, old.Length - index);
            m_Keys = grown;
            return index;
        }

        private float SmoothSlope(int index)
        {
            Keyframe key = m_Keys[index];
            bool hasLeft = index > 0;
            bool hasRight = index < m_Keys.Length - 1;
            float leftSlope = 0f, rightSlope = 0f;
            if (hasLeft)
            {
                Keyframe left = m_Keys[index - 1];
                leftSlope = (key.value - left.value) / (key.time - left.time);
            }
            if (hasRight)
            {
                Keyframe right = m_Keys[index + 1];
                rightSlope = (right.value - key.value) / (right.time - key.time);
            }
            if (hasLeft && hasRight) return (leftSlope + rightSlope) * 0.5f;
            if (hasLeft) return leftSlope;
            if (hasRight) return rightSlope;
            return 0f;
        }

        /// <summary>The curve's value at time (0 when there are no keys).</summary>
        public float Evaluate(float time)
        {
            Keyframe[] k = Keys;
            int count = k.Length;
            if (count == 0) return 0f;
            if (count == 1) return k[0].value;

            Keyframe first = k[0];
            Keyframe last = k[count - 1];
            if (time <= first.time) return first.value;
            if (time >= last.time) return last.value;

            // The segment whose end key is the first key later than time.
            int end = 1;
            while (k[end].time <= time) end++;
            Keyframe k0 = k[end - 1];
            Keyframe k1 = k[end];

            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;

            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }
    }
}
