namespace Match3 {
	public class ObstacleModelFactory {
		/// <summary>
		/// Stage n of a family takes n hits and turns into stage n - 1. Blockers (box, barrel,
		/// stone, candle, breadster, honey, jam) fill their square and stop fireworks; chains and
		/// ice cubes hold the drop in place; coconuts and ice cream fall like drops; biscuit ice
		/// lies under a gnome. Stones only break by power-ups.
		/// </summary>
		public static ObstacleModel Create(ObstacleType obstacleType, SquarePosition position) {
			ObstacleModel model = new ObstacleModel(obstacleType);
			model.triggerSources.Add(TriggerSource.DropDestroy);
			model.triggerSources.Add(TriggerSource.PowerUp);
			switch (obstacleType) {
				case ObstacleType.Biscuit1:
				case ObstacleType.Biscuit2:
				case ObstacleType.Biscuit3:
					SetStage(model, obstacleType - ObstacleType.Biscuit1 + 1);
					model.isMovable = true;
					model.isSwapable = true;
					model.hideDrop = false;
					model.allowRainbowSelection = true;
					model.allowMatch = true;
					break;
				case ObstacleType.Box1:
				case ObstacleType.Box2:
				case ObstacleType.Box3:
				case ObstacleType.Box4:
				case ObstacleType.Box5:
					SetStage(model, obstacleType - ObstacleType.Box1 + 1);
					model.blockFirework = true;
					break;
				case ObstacleType.Chain1:
				case ObstacleType.Chain2:
					SetStage(model, obstacleType - ObstacleType.Chain1 + 1);
					model.priority = 2;
					model.hideDrop = false;
					model.allowMatch = true;
					break;
				case ObstacleType.Barrel1:
				case ObstacleType.Barrel2:
				case ObstacleType.Barrel3:
					SetStage(model, obstacleType - ObstacleType.Barrel1 + 1);
					model.blockFirework = true;
					break;
				case ObstacleType.Stone1:
				case ObstacleType.Stone2:
				case ObstacleType.Stone3:
					SetStage(model, obstacleType - ObstacleType.Stone1 + 1);
					model.blockFirework = true;
					model.triggerSources.Remove(TriggerSource.DropDestroy);
					break;
				case ObstacleType.Candle1:
				case ObstacleType.Candle2:
					SetStage(model, obstacleType - ObstacleType.Candle1 + 1);
					model.blockFirework = true;
					break;
				case ObstacleType.Coconut1:
				case ObstacleType.Coconut2:
				case ObstacleType.Coconut3:
					SetStage(model, obstacleType - ObstacleType.Coconut1 + 1);
					model.isMovable = true;
					model.isSwapable = true;
					break;
				case ObstacleType.IceCube1:
				case ObstacleType.IceCube2:
					SetStage(model, obstacleType - ObstacleType.IceCube1 + 1);
					model.isMovable = true;
					model.hideDrop = false;
					break;
				case ObstacleType.BreadsterDouble1:
				case ObstacleType.BreadsterDouble2:
					SetStage(model, obstacleType - ObstacleType.BreadsterDouble1 + 1);
					model.blockFirework = true;
					break;
				case ObstacleType.BreadsterSingle:
					model.blockFirework = true;
					break;
				case ObstacleType.Honey1:
				case ObstacleType.Honey2:
				case ObstacleType.Honey3:
				case ObstacleType.Honey4:
				case ObstacleType.Honey5:
				case ObstacleType.Honey6:
					SetStage(model, obstacleType - ObstacleType.Honey1 + 1);
					model.blockFirework = true;
					break;
				case ObstacleType.IceCream1:
					model.isMovable = true;
					model.isSwapable = true;
					break;
				case ObstacleType.Jam1:
					model.priority = 1;
					break;
			}
			return model;
		}

		/// <summary>
		/// Stage 1 has no decreased type; stage n turns into the type just before it in the enum.
		/// </summary>
		private static void SetStage(ObstacleModel model, int stage) {
			model.durability = stage;
			model.decreasedType = stage > 1 ? model.type - 1 : ObstacleType.None;
		}
	}
}
