using DG.Tweening;
using UnityEngine;

namespace Match3 {
	/// <summary>
	/// The trail that carries a left-over move to the square it turns into a power-up in the bonus
	/// phase: its flight speed, the pause before it is pooled, the gap between trails and the two
	/// arcs it picks from.
	/// </summary>
	public class CreatePowerUpTrailComponent : MonoBehaviour {
		public TrailRenderer trailRenderer;
		public float speed = 10f;
		public float waitDuration = 0.5f;
		public float durationBetween = 0.15f;
		public Ease yEase1 = Ease.OutSine;
		public Ease yEase2 = Ease.InSine;
	}
}
