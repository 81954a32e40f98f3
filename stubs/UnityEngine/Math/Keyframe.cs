// Stand-in for Unity's UnityEngine.Keyframe (headless engine stand-in).
using System;

namespace UnityEngine
{
    /// <summary>
    /// One key of an AnimationCurve: a value at a time, with the slopes (value per unit of time)
    /// with which the curve arrives at the key (inTangent) and leaves it (outTangent).
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        /// <summary>A key with flat (zero) tangents.</summary>
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }
}
