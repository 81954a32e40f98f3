namespace Match3
{
    /// <summary>
    /// Levels: which one the next match-3 scene loads.
    /// </summary>
    public class LevelManager : SingletonComponent<LevelManager>
    {
        public int levelToLoad;
    }
}
