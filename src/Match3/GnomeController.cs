/*
 * Passes a gnome model's type to its view and starts the active sprite's Horizontal or Vertical
 * clip, chosen by the view's orientation.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Match3 {
	public class GnomeController : MonoBehaviour {
				public GnomeView gnomeView;

				private GnomeModel gnomeModel;

				private Sequence currentSequence;
				private Action immediateCompleteAnimation;

				public void SetModel(GnomeModel gnomeModel) {
					this.gnomeModel = gnomeModel;
					gnomeView.SetGnomeType(gnomeModel.type);
				}

				public void Animate(Action onStartTween) {
					Animator animator = gnomeView.activeSprite.GetComponent<Animator>();
					GnomeAnimationComponent animationComponent = gnomeView.activeSprite.GetComponent<GnomeAnimationComponent>();
					if (gnomeView.IsHorizontal()) {
						animator.Play("Horizontal");
					} else {
						animator.Play("Vertical");
					}
					// Registration replaces any earlier callback; the active sprite needs both an
					// Animator and a GnomeAnimationComponent.
					animationComponent.RegisterStartTweenEvent(onStartTween);
				}

				public void Clear() {
				}
	}
}
