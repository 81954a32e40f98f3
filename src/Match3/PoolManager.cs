/*
 * Sets up TrashMan object pools for a level. InitPool registers a bin for each prefab in
 * poolTuples that has none yet and counts playable squares and obstacles per base type in the
 * level data. It then resizes the named bins for drops, containers and square animations to the
 * square count, and the obstacle particle bins to the obstacle counts. Each named bin is looked up
 * by name and is expected to exist already.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Concrete subclass so Unity can serialize the prefab-to-preallocation map as an inspector field.
/// </summary>
[System.Serializable]
public class GameObjectIntDictionary : SerializableDictionary<GameObject, int> {}

namespace Match3
{
    public class PoolManager : MonoBehaviour
    {
        public static PoolManager Instance;

        /// <summary>
        /// Prefab keys with the number of instances to preallocate when each bin is first
        /// registered.
        /// </summary>
        public GameObjectIntDictionary poolTuples;
        /// <summary>
        /// Obstacle totals per base type for the level being initialized; rebuilt from empty on
        /// each InitPool.
        /// </summary>
        private Dictionary<ObstacleType, int> obstacleCounts = new Dictionary<ObstacleType, int>();

        void Awake()
        {
            Instance = this;
        }
        
        public void InitPool(LevelData levelData)
        {
            obstacleCounts.Clear();
            
            foreach (var key in poolTuples.Keys)
            {
                // Bins already registered are left as they are, so calling InitPool for later
                // levels does not register a prefab twice.
                if (TrashMan.recycleBinForGameObject(key) == null)
                {
                    TrashMan.manageRecycleBin(new TrashManRecycleBin()
                    {
                        prefab = key,
                        instancesToPreallocate = poolTuples[key]
                    });
                }
            }
            int squareCount = 0;
            // Only squares whose type is not None are counted, along with their obstacles; staged
            // types are folded with GetBaseType into one count per family.
            foreach (var square in levelData.squares)
            {
                if(square.squareType != SquareType.None)
                {
                    squareCount++;
                    if (square.obstacles != null)
                    {
                        foreach (var obstacle in square.obstacles)
                        {
                            if (!obstacleCounts.ContainsKey(obstacle.obstacleType.GetBaseType()))
                            {
                                obstacleCounts.Add(obstacle.obstacleType.GetBaseType(), 0);
                            }
                            obstacleCounts[obstacle.obstacleType.GetBaseType()]++;
                        }
                    }
                }
            }

            // Drop.
            var dropBin = TrashMan.recycleBinForGameObjectName("Drop");
            // Each bin is emptied, given the new size and reinitialized in that order, so the
            // preallocation count is set before initialize uses it.
            dropBin.clearBin(true);
            dropBin.instancesToPreallocate = squareCount;
            dropBin.initialize();
            // Drop fall animation.
            var dropFallBin = TrashMan.recycleBinForGameObjectName("DropFallAnimation");
            dropFallBin.clearBin(true);
            dropFallBin.instancesToPreallocate = squareCount;
            dropFallBin.initialize();
            // Container.
            var containerBin = TrashMan.recycleBinForGameObjectName("Container");
            containerBin.clearBin(true);
            containerBin.instancesToPreallocate = squareCount;
            containerBin.initialize();
            // Drop shuffle animation.
            var dropShuffleBin = TrashMan.recycleBinForGameObjectName("DropShuffleAnimation");
            dropShuffleBin.clearBin(true);
            dropShuffleBin.instancesToPreallocate = squareCount;
            dropShuffleBin.initialize();
            // SquareHighlight animation.
            var squareHighlightBin = TrashMan.recycleBinForGameObjectName("SquareHighlightAnimation");
            squareHighlightBin.clearBin(true);
            squareHighlightBin.instancesToPreallocate = squareCount;
            squareHighlightBin.initialize();
            // Drop destroy.
            var dropDestroyBin = TrashMan.recycleBinForGameObjectName("DropDestroyAnimation");
            dropDestroyBin.clearBin(true);
            dropDestroyBin.instancesToPreallocate = squareCount;
            dropDestroyBin.initialize();

            InitObstacleParticlePool(ObstacleType.Biscuit1, "IceParticle");
            InitObstacleParticlePool(ObstacleType.Box1, "BoxParticle");
            InitObstacleParticlePool(ObstacleType.Chain1, "ChainParticle");
            InitObstacleParticlePool(ObstacleType.Coconut1, "CoconutParticle");
            InitObstacleParticlePool(ObstacleType.Honey1, "HoneyParticle");
            InitObstacleParticlePool(ObstacleType.IceCream1, "IceCreamParticle");
            InitObstacleParticlePool(ObstacleType.IceCube1, "JellyParticle");
        }

        /// <summary>
        /// Sizes a particle bin to the level's count of the given base type, capped at 50: 80 boxes
        /// give 50, 12 give 12, and a type absent from the level gives 0.
        /// </summary>
        private void InitObstacleParticlePool(ObstacleType type, string binName)
        {
            var particleBin = TrashMan.recycleBinForGameObjectName(binName);
            particleBin.clearBin(true);
            if (obstacleCounts.ContainsKey(type))
            {
                particleBin.instancesToPreallocate = System.Math.Min(obstacleCounts[type], 50);
            }
            else
            {
                particleBin.instancesToPreallocate = 0;
            }
            particleBin.initialize();
        }

        public void Clear()
        {
            // Bins are cleared again when the pool is initialized.
        }
    }
}
