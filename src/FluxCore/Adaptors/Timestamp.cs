using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace FluxCore.Adaptors
{
    /// <summary>
    /// The server's clock: the UTC time read when the engine's clock starts (or restarts, as after
    /// a restart of the game), run on by Time.unscaledTime, plus Offset. Like a server's clock it
    /// never runs backwards: a run starts no earlier than where the last run on the same data
    /// folder left it, which is kept in that folder when the game quits.
    /// </summary>
    public static class Timestamp
    {
        /// <summary>Moves the clock; tests use it to let time pass between runs.</summary>
        public static TimeSpan Offset = TimeSpan.Zero;

        private static DateTime _startTime;
        private static float _lastUnscaledTime = float.MaxValue;

        static Timestamp()
        {
            Application.quitting += () => File.WriteAllText(ClockFile, (GetServerDateTime() - Offset).ToString("o"));
        }

        private static string ClockFile
        {
            get { return Path.Combine(Application.persistentDataPath, "ServerClock.txt"); }
        }

        public static DateTime GetServerDateTime()
        {
            if (Time.unscaledTime < _lastUnscaledTime)
            {
                _startTime = DateTime.UtcNow.AddSeconds(-Time.unscaledTime);
                if (File.Exists(ClockFile))
                {
                    DateTime left = DateTime.Parse(File.ReadAllText(ClockFile), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).AddSeconds(-Time.unscaledTime);
                    if (left > _startTime) _startTime = left;
                }
            }
            _lastUnscaledTime = Time.unscaledTime;
            return _startTime.AddSeconds(Time.unscaledTime) + Offset;
        }
    }
}
