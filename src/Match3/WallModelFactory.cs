/*
 * Builds a wall with durability 1 between mainPosition and the neighbour named by the wall
 * direction. For any other ObstacleType, the model is returned with secondaryPosition left at its
 * default value.
 */
namespace Match3 {
	public class WallModelFactory {
		public static WallModel Create(ObstacleType wallType, SquarePosition mainPosition) {
			var wallModel = new WallModel();
			wallModel.durability = 1;
			wallModel.primaryPosition = mainPosition;

			switch (wallType) {
				case ObstacleType.WallUp:
					wallModel.secondaryPosition = mainPosition + SquarePosition.Up;

					return wallModel;
				case ObstacleType.WallDown:
					wallModel.secondaryPosition = mainPosition + SquarePosition.Down;
					return wallModel;
				case ObstacleType.WallLeft:
					wallModel.secondaryPosition = mainPosition + SquarePosition.Left;
					return wallModel;
				case ObstacleType.WallRight:
					wallModel.secondaryPosition = mainPosition + SquarePosition.Right;
					return wallModel;
			}

			return wallModel;
		}
	}
}
