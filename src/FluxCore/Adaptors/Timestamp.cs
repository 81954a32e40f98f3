using System;
using UnityEngine;

namespace FluxCore.Adaptors
{
    /// <summary>
    /// The server's clock: the UTC time read when the engine's clock starts (or restarts, as after
    /// a restart of the game), run on by Time.unscaledTime, plus Offset.
    /// </summary>
    public static class Timestamp
    {
        /// <summary>Moves the clock; tests use it to let time pass between runs.</summary>
        public static TimeSpan Offset = TimeSpan.Zero;

        private static DateTime _startTime;
        private static float _lastUnscaledTime = float.MaxValue;

        public static DateTime GetServerDateTime()
        {
            if (Time.unscaledTime < _lastUnscaledTime)
            {
                _startTime = DateTime.UtcNow.AddSeconds(-Time.unscaledTime);
            }
            _lastUnscaledTime = Time.unscaledTime;
            return _startTime.AddSeconds(Time.unscaledTime) + Offset;
        }
    }
}
