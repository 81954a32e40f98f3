/*
 * Holds one cell's state: an optional drop, a list of obstacles, the stable and blockSwap flags,
 * and a guid made new for each instance. CanMoveObstacle and IsSwapable return true only when
 * every obstacle allows it, so a container with no obstacles is both movable and swappable.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

namespace Match3
{
    public class ContainerModel
    {
        public Guid guid;
        
        public DropModel drop;

        public bool stable;
        
        public bool blockSwap;

        public List<ObstacleModel> obstacles = new List<ObstacleModel>();

        public ContainerModel()
        {
            guid = System.Guid.NewGuid();
        }

        public bool HasDrop()
        {
            return drop != null;
        }

        public bool HasObstacle()
        {
            return obstacles.Count > 0;
        }

        public bool CanMoveObstacle()
        {
            foreach (var obstacle in obstacles)
            {
                if (!obstacle.isMovable)
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsSwapable()
        {
            foreach (var obstacle in obstacles)
            {
                if (!obstacle.isSwapable)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Appends with no duplicate check; code elsewhere treats obstacles[0], the first one
        /// added, as the deciding obstacle.
        /// </summary>
        public void AddObstacleModel(ObstacleModel obstacleModel)
        {
            obstacles.Add(obstacleModel);
        }
    }
}
