/*
 * Adds two replaceable handlers to the completion-event component, one for move start and one for
 * fall start. Each is run by its On method only when set, and ClearEvents removes both. It can
 * also rotate a list of particle systems.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
	public class DropMergeAnimationComponent : AnimationCompleteComponent {
		public Ease easeType;
		private Action startMoveEvent;
		private Action startFallEvent;
		public float animationTime = 0.5f;
		public List<ParticleSystem> particleSystemsToRotate = new List<ParticleSystem>();

		public override void ClearEvents() {
			base.ClearEvents();
			startFallEvent = null;
			startMoveEvent = null;
		}

		public void RegisterStartMoveEvent(Action startMoveEvent) {
			this.startMoveEvent = startMoveEvent;
		}

		public void OnStartMove() {
			if (startMoveEvent != null) {
				startMoveEvent();
			}
		}

		public void RegisterStartFallEvent(Action startFallEvent) {
			this.startFallEvent = startFallEvent;
		}

		public void OnStartFall() {
			if (startFallEvent != null) {
				startFallEvent();
			}
		}

		public void RotateParticles(int degree) {
			foreach (ParticleSystem particle in particleSystemsToRotate) {
				// MainModule is a struct, but its setters write through to the particle system, so
				// the copy need not be assigned back; 90 degrees becomes π/2 ≈ 1.571 radians.
				var pMain = particle.main;
				pMain.startRotation = degree * Mathf.PI / 180;
			}
		}
	}
}
