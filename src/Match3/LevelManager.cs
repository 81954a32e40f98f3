using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Levels: which one the next match-3 scene loads, the level list and the level files, and
    /// loading a level onto the board. A level file is Resources/Levels/&lt;type&gt;/&lt;levelNo&gt;.json
    /// (&lt;levelNo&gt;_&lt;group&gt;.json for a test group's variant), listed in Resources/Levels/LevelList.json.
    /// </summary>
    public class LevelManager : SingletonComponent<LevelManager>
    {
        private const string LevelListPath = "Levels/LevelList";
        private const string LevelsPath = "Levels/";

        public int levelToLoad;
        public HashSet<BoosterType> selectedBoostersToLoad = new HashSet<BoosterType>();

        /// <summary>
        /// A level handed over by the level editor; the scene plays it instead of the player's level.
        /// </summary>
        [NonSerialized]
        public LevelData editorLevelData;

        public int currentLevelNo;
        [NonSerialized]
        public LevelData currentLevelData;
        [NonSerialized]
        public LevelModel currentLevel;

        private LevelMap _levelMap;

        public LevelMap levelMap
        {
            get
            {
                if (_levelMap == null)
                {
                    _levelMap = new LevelMap(JsonSupport.LoadFromResources(LevelListPath, new List<LevelInfo>()));
                }
                return _levelMap;
            }
        }

        /// <summary>
        /// The level's entry for the player's test group; null when the list has no such level.
        /// </summary>
        private LevelInfo GetLevelInfo(int levelNo, LevelType type)
        {
            LevelListByTestGroup group;
            if (!levelMap.Get(type).map.TryGetValue(levelNo, out group))
            {
                return null;
            }
            return group.Get(TestGroupUtility.GetActiveTestGroup());
        }

        /// <summary>
        /// Null when the level is not in the list or has no file.
        /// </summary>
        public LevelData GetLevelData(int levelNo, LevelType type)
        {
            LevelInfo info = GetLevelInfo(levelNo, type);
            if (info == null)
            {
                return null;
            }
            string path = LevelsPath + type + "/" + levelNo + (info.group == TestGroup.ABCD.ToString() ? "" : "_" + info.group);
            return JsonSupport.LoadFromResources<LevelData>(path);
        }

        /// <summary>
        /// The highest level number of the type.
        /// </summary>
        public int GetDebugLevelCount(LevelType type)
        {
            int count = 0;
            foreach (int levelNo in levelMap.Get(type).map.Keys)
            {
                count = Mathf.Max(count, levelNo);
            }
            return count;
        }

        public bool IsHardLevel(int levelNo, LevelType type)
        {
            LevelInfo info = GetLevelInfo(levelNo, type);
            return info != null && info.difficultyType != LevelDifficultyType.NormalLevel;
        }

        public List<TargetData> GetTargetsFor(int levelNo, LevelType type)
        {
            LevelData levelData = GetLevelData(levelNo, type);
            return levelData != null ? levelData.targets : new List<TargetData>();
        }

        public void LoadLevel(int levelNo, LevelType type)
        {
            LoadLevel(levelNo, new HashSet<BoosterType>(), type);
        }

        /// <summary>
        /// The boosters are the ones the booster manager places once the level shows. A level with
        /// no file (the scene started on its own asks for level -1) gets a random board.
        /// </summary>
        public void LoadLevel(int levelNo, HashSet<BoosterType> boosters, LevelType type)
        {
            currentLevelNo = levelNo;
            selectedBoostersToLoad = boosters;
            LevelData levelData = GetLevelData(levelNo, type);
            if (levelData == null)
            {
                GenerateRandomLevel();
                return;
            }
            Load(levelData);
        }

        public void LoadFromEditor()
        {
            Load(editorLevelData);
        }

        public void LoadTestLevel()
        {
            LoadLevel(currentLevelNo, LevelType.Test);
        }

        public void ResetCurrentLevel()
        {
            Load(currentLevelData);
        }

        /// <summary>
        /// A board the size of the current one (8 x 8 at first) with holes and obstacles at the
        /// debug panel's rates.
        /// </summary>
        public void GenerateRandomLevel()
        {
            ObstacleType[] obstacleTypes = { ObstacleType.Box1, ObstacleType.Box2, ObstacleType.Chain1, ObstacleType.Stone1, ObstacleType.Barrel1, ObstacleType.Honey1 };
            LevelData levelData = new LevelData();
            levelData.width = currentLevelData != null ? currentLevelData.width : 8;
            levelData.height = currentLevelData != null ? currentLevelData.height : 8;
            levelData.moveLimit = 30;
            levelData.dropSet = DropSet.RandomSet();
            levelData.targets.Add(new TargetData { type = TargetType.Color1, goal = 30 });
            for (int i = 0; i < levelData.width * levelData.height; i++)
            {
                SquareData square = new SquareData();
                if (UnityEngine.Random.Range(0, 100) < DebugManager.Instance.emptySquareProbability)
                {
                    square.squareType = SquareType.None;
                }
                else if (UnityEngine.Random.Range(0, 100) < DebugManager.Instance.obstacleSquareProbability)
                {
                    square.obstacles.Add(new ObstacleData(obstacleTypes[UnityEngine.Random.Range(0, obstacleTypes.Length)]));
                }
                levelData.squares.Add(square);
            }
            Load(levelData);
        }

        public void HideBoard()
        {
            BoardManager.Instance.HideBoard();
        }

        /// <summary>
        /// Builds the level's models, then their views: the pools first, and the drops before the
        /// obstacles, whose views update the drop under them.
        /// </summary>
        private void Load(LevelData levelData)
        {
            if (currentLevel != null)
            {
                Clear();
            }
            if (levelData.dropSet == null)
            {
                levelData.dropSet = DropSet.DefaultSet();
            }
            currentLevelData = levelData;
            currentLevel = CreateLevelModel(levelData);

            PoolManager.Instance.InitPool(levelData);
            BoardManager.Instance.InitLevel(currentLevel);
            MetricsManager.Instance.InitLevel();
            LimitManager.Instance.InitLevel(levelData);
            TargetManager.Instance.InitLevel(levelData.targets);
            SpawnManager.Instance.InitLevel(levelData);
            CreateContents(levelData);

            DropManager.Instance.InitLevel(currentLevel);
            ObstacleManager.Instance.InitLevel(currentLevel);
            WallManager.Instance.InitLevel(currentLevel);
            GnomeManager.Instance.InitLevel(currentLevel);
            JamManager.Instance.InitLevel(currentLevel);
            GravityManager.Instance.Init();
            HintManager.Instance.Init();
        }

        private LevelModel CreateLevelModel(LevelData levelData)
        {
            LevelModel levelModel = new LevelModel();
            levelModel.width = levelData.width;
            levelModel.height = levelData.height;
            for (int row = 0; row < levelData.height; row++)
            {
                for (int col = 0; col < levelData.width; col++)
                {
                    SquareData squareData = GetSquareData(levelData, col, row);
                    SquareModel square = new SquareModel(SquarePosition.New(col, row), squareData.squareType);
                    square.isExitPoint = squareData.isExitPoint;
                    levelModel.squares.Add(square.pos, square);
                }
            }
            foreach (GnomeData gnome in levelData.gnomes)
            {
                levelModel.gnomes.Add(GnomeModelFactory.Create(SquarePosition.New(gnome.x, gnome.y), gnome.gnomeType));
            }
            return levelModel;
        }

        /// <summary>
        /// Puts the walls, obstacles, gnome ice and drops of the level file on the squares, row by
        /// row from the bottom, so random colours avoid the matches below and to the left.
        /// </summary>
        private void CreateContents(LevelData levelData)
        {
            foreach (SquareModel square in currentLevel.squares.Values)
            {
                if (square.type == SquareType.None)
                {
                    continue;
                }
                SquareData squareData = GetSquareData(levelData, square.pos.col, square.pos.row);
                foreach (ObstacleData obstacle in squareData.obstacles)
                {
                    switch (obstacle.obstacleType)
                    {
                        case ObstacleType.WallUp:
                        case ObstacleType.WallDown:
                        case ObstacleType.WallLeft:
                        case ObstacleType.WallRight:
                            WallManager.Instance.CreateWallModel(square.pos, obstacle.obstacleType);
                            break;
                        case ObstacleType.Biscuit1:
                        case ObstacleType.Biscuit2:
                        case ObstacleType.Biscuit3:
                            GnomeManager.Instance.CreateIceObstacleModel(square, obstacle.obstacleType);
                            break;
                        default:
                            ObstacleManager.Instance.CreateObstacleModel(square, obstacle.obstacleType);
                            break;
                    }
                }
                DropType dropType = DropType.RandomColor;
                if (squareData.drop != null)
                {
                    dropType = squareData.drop.dropType;
                }
                else if (square.HasObstacle() && square.container.obstacles.Exists(o => o.hideDrop))
                {
                    dropType = DropType.None;
                }
                DropManager.Instance.CreateDropModel(square, dropType, true);
            }
        }

        private SquareData GetSquareData(LevelData levelData, int col, int row)
        {
            int index = row * levelData.width + col;
            return index < levelData.squares.Count ? levelData.squares[index] : new SquareData();
        }

        /// <summary>
        /// Ends what the previous board still runs and takes it away. Gravity stays off until the
        /// next board starts it again.
        /// </summary>
        private void Clear()
        {
            GravityManager.Instance.DisableGravity();
            StateManager.Instance.Clear();
            HintManager.Instance.Clear();
            JamManager.Instance.Clear();
            PowerUpManager.Instance.Clear();
            ContainerManager.Instance.Clear();
            ObstacleManager.Instance.Clear();
            WallManager.Instance.Clear();
            GnomeManager.Instance.Clear();
            SpawnManager.Instance.Clear();
            GravityManager.Instance.Clear();
            PoolManager.Instance.Clear();
            BoardManager.Instance.Clear();
            AnimationTracker.Instance.Clear();
        }
    }
}
