using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The results of the match-3 levels played since the game started, and the tries at the current
/// level. A level started from the café costs a life, which a win gives back. Meg comments on a new
/// result once (megCommented).
/// </summary>
public class Match3ResultTracker : SingletonComponent<Match3ResultTracker>
{
    private const int LevelStartActionId = 100019;
    private const int ManyFailsTryCount = 3;
    /// <summary>Share of the move limit left at a win for a great win, or at most for a close one.</summary>
    private const float GreatWinMovesLeft = 0.5f;
    private const float CloseWinMovesLeft = 0.1f;

    /// <summary>
    /// How a result went; Meg's monologue of the same name comments on it.
    /// </summary>
    public enum Match3Performance
    {
        NONE,
        GREAT_WIN,
        WIN,
        CLOSE_WIN,
        FAIL,
        MANY_FAILS
    }

    public class SessionResult
    {
        public int sessionIndex;
        public bool isWin;
        public int remainingMoves;
        public int moveLimit;
        /// <summary>Tries at the level so far, this one included.</summary>
        public int tryCount;
    }

    public bool megCommented;

    private readonly List<SessionResult> _sessionResults = new List<SessionResult>();
    /// <summary>Levels lost since the last win.</summary>
    private int _failCount;

    /// <summary>A level starts from the café, on play or on retry: it takes a life.</summary>
    public void OnMatch3Start()
    {
        SingletonComponent<LifeManager>.Instance.SpendLife(1, LevelStartActionId, MockScoreManager.Instance.GetLevel());
    }

    /// <summary>Records the result.</summary>
    public void OnMatch3End(bool isWin, int remainingMoves, int moveLimit)
    {
        _sessionResults.Add(new SessionResult
        {
            sessionIndex = _sessionResults.Count,
            isWin = isWin,
            remainingMoves = remainingMoves,
            moveLimit = moveLimit,
            tryCount = _failCount + 1
        });
        megCommented = false;

        if (!isWin)
        {
            _failCount++;
        }
    }

    /// <summary>After a win: the next level starts at its first try.</summary>
    public void ResetTryCount()
    {
        _failCount = 0;
    }

    public List<SessionResult> GetSessionResults()
    {
        return _sessionResults;
    }

    /// <summary>
    /// The conclusion of the last result, or of all results since the game started: a loss when
    /// most are losses (many fails from ManyFailsTryCount tries on), else a win graded by the share
    /// of moves left. NONE before any result.
    /// </summary>
    public Match3Performance GetPerformanceConclusion(bool isLastSessionOnly)
    {
        List<SessionResult> results = isLastSessionOnly ? _sessionResults.Skip(_sessionResults.Count - 1).ToList() : _sessionResults;
        if (results.Count == 0)
        {
            return Match3Performance.NONE;
        }

        List<SessionResult> wins = results.Where(r => r.isWin).ToList();
        if (wins.Count * 2 < results.Count)
        {
            return results.Where(r => !r.isWin).Max(r => r.tryCount) >= ManyFailsTryCount ? Match3Performance.MANY_FAILS : Match3Performance.FAIL;
        }

        float movesLeft = wins.Average(r => r.moveLimit > 0 ? (float)r.remainingMoves / r.moveLimit : 0f);
        if (movesLeft >= GreatWinMovesLeft)
        {
            return Match3Performance.GREAT_WIN;
        }
        return movesLeft <= CloseWinMovesLeft ? Match3Performance.CLOSE_WIN : Match3Performance.WIN;
    }
}
