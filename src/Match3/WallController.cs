/*
 * Binds a WallModel to its view and plays the wall's destruction animation. SetModel must run
 * before AnimateDestroy. AnimateDestroy restarts the vertical clip when both squares share a row
 * and the horizontal clip otherwise, then registers both callbacks on the animation component.
 */
using System;
using UnityEngine;

namespace Match3 {
	public class WallController : MonoBehaviour {
		public WallView wallView;
		public Animator animator;
		public WallAnimationComponent animationComponent;
		protected WallModel wallModel;

		public virtual void SetModel(WallModel wallModel) {
			this.wallModel = wallModel;
			wallView.SetWall(wallModel);
		}

		public void AnimateDestroy(Action onConnectorUpdate, Action onComplete) {
			if ((wallModel.primaryPosition - wallModel.secondaryPosition).row == 0) {
				animator.Play("DestroyVertical", -1, 0);
			} else {
				animator.Play("DestroyHorizontal", -1, 0);
			}
			animationComponent.RegisterConnectorUpdateEvent(onConnectorUpdate);
			animationComponent.RegisterAnimationCompleteEvent(onComplete);
		}
	}
}
