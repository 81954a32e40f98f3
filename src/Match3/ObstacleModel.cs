using System.Collections.Generic;

namespace Match3 {
	/// <summary>
	/// One obstacle on a square and the rules it sets for that square. The defaults describe a
	/// fixed blocker that hides the drop and takes hits from nothing until the factory sets them.
	/// </summary>
	public class ObstacleModel {
		public ObstacleType type;
		/// <summary>
		/// The stage a hit turns it into; None for the last stage.
		/// </summary>
		public ObstacleType decreasedType;
		public int durability = 1;
		/// <summary>
		/// Of several obstacles on one square, the highest priority is the one on top.
		/// </summary>
		public int priority;
		public bool isMovable = false;
		public bool isSwapable = false;
		public bool hideDrop = true;
		public bool allowRainbowSelection = false;
		public bool allowMatch = false;
		public bool blockFirework = false;
		public List<TriggerSource> triggerSources = new List<TriggerSource>();

		public ObstacleModel(ObstacleType type) {
			this.type = type;
		}

		/// <summary>
		/// Whether a hit from this source wears the obstacle down.
		/// </summary>
		public bool CheckTriggerSource(TriggerSource source) {
			return triggerSources.Contains(source);
		}
	}
}
