/*
 * Extends AnimationCompleteComponent with one start-tween callback and exposes tweenPositionObj to
 * callers. RegisterStartTweenEvent replaces any earlier callback, ClearEvents drops it along with
 * the base events, and OnStartTween needs one registered.
 */
using System;

using UnityEngine;

namespace Match3 {
    public class AlmondAnimationComponent : AnimationCompleteComponent {

        public GameObject tweenPositionObj;
        Action startTweenEvent;

        public override void ClearEvents () {
            base.ClearEvents ();

            startTweenEvent = null;
        }

        public void RegisterStartTweenEvent (Action startTweenEvent) {
            this.startTweenEvent = startTweenEvent;
        }

        public void OnStartTween () {
            startTweenEvent.Invoke ();
        }

        public GameObject GetTweenPositionObj () {
            return tweenPositionObj;
        }
    }
}
