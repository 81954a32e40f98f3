// Stand-in for the DOTween tweening library (DG.Tweening): the list of running tweens and the frame tick.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps the tweens that are not inside a sequence and advances them once a frame, after
    /// LateUpdate, by Time.deltaTime (Time.unscaledDeltaTime for SetUpdate(true)). A tween made
    /// during this tick first moves in the next frame. Everything is dropped when the engine resets.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.AfterLateUpdate += Update;
            Engine.Resetting += Clear;
        }

        internal static void Add(Tween tween)
        {
            s_Tweens.Add(tween);
        }

        /// <summary>
        /// The running tweens that are not inside a sequence.
        /// </summary>
        internal static List<Tween> TopLevel()
        {
            s_Tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
            return new List<Tween>(s_Tweens);
        }

        private static void Update()
        {
            float scaled = Time.deltaTime;
            float unscaled = Time.unscaledDeltaTime;
            foreach (Tween tween in TopLevel())
            {
                if (tween.active && tween.sequenceParent == null)
                {
                    tween.Tick(tween.isIndependentUpdate ? unscaled : scaled);
                }
            }
            s_Tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        private static void Clear()
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                tween.KillSilently();
            }
            s_Tweens.Clear();
        }
    }
}
