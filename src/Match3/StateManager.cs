/*
 * Runs one match-3 level's flow from start to result popup and keeps the board's input-lock state.
 * StartLevel loads the level, locks input and starts a coroutine that shows the goals panel, plays
 * the multi-board animation when there is one, then unlocks input through tutorials, boosters or
 * directly. CompleteLevel and FailLevel set end states that LockUserActions and UnlockUserActions
 * leave as they are. Completion commits rewards, then chains coroutines that fire leftover
 * power-ups and turn remaining moves into new ones, looping until none are left, before the
 * success popup gets the three exchange records. Clear stops every coroutine on this component and
 * resets the state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.calnero.managers.inventoryManager;
using DG.Tweening;
using Zenject;
using com.calnero.managers.exchangeManager;

namespace Match3
{
    public class StateManager : MonoBehaviour
    {
        [Inject]
        private PopupManager popupManager;
        [Inject]
        private LifeManager lifeManager;
        [Inject]
        private InventoryManager inventoryManager;
        [Inject]
        private LoadingManager loadingManager;
        [Inject]
        private Match3ResultTracker match3ResultTracker;
        [Inject]
        private ExchangeManager exchangeManager;

        /// <summary>
        /// Assigned in Awake, so it stays null until a StateManager has awoken, and the last one to
        /// awake replaces any earlier one.
        /// </summary>
        public static StateManager Instance;

        public GameObject goalsCompletePanel;
        public LevelGoalsStartPanel goalsStartPanel;

        public GameObject powerUpTrailObject;
        public Transform powerUpTrailStart;
        public GameObject powerUpCreateParticle;

        public GameObject boardHud;

        /// <summary>
        /// Counts power-ups fired during the end-of-level chain and is reset by StartLevel; from
        /// the fifth use on (useAdditionalDropAfter), every further use calls
        /// SpawnManager.SetAdditionalDropMode again.
        /// </summary>
        private int usedPowerUpCount = 0;

        /// <summary>
        /// The star and coin records are built in CompleteLevel, while the extra-coin record is
        /// built only where the chain ends; all three go to LevelSuccessPopup.Init.
        /// </summary>
        private ExchangeData starExchangeData;
        private ExchangeData coinExchangeData;
        private ExchangeData extraCoinExchangeData;

        private int useAdditionalDropAfter = 5;

        /// <summary>
        /// Complete and Fail are end states: only StartLevel, ContinueLevel and Clear assign over
        /// them.
        /// </summary>
        public BoardState state = BoardState.Unlocked;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Lock and Unlock never overwrite Complete or Fail, so a call made while end-of-level
        /// animations play cannot turn a finished board back into a playable one.
        /// </summary>
        public void LockUserActions()
        {
            if (state != BoardState.Complete && state != BoardState.Fail)
            {
                state = BoardState.Lock;
            }
        }
        public void UnlockUserActions()
        {
            if (state != BoardState.Complete && state != BoardState.Fail)
            {
                state = BoardState.Unlocked;
            }
        }
        /// <summary>
        /// Every state other than Unlocked counts as locked, including Complete and Fail.
        /// </summary>
        public bool IsUserActionsLocked()
        {
            return state != BoardState.Unlocked;
        }

        /// <summary>
        /// Sets Lock directly instead of calling LockUserActions, so it also leaves a Complete or
        /// Fail state left from the previous level. The coroutine yields on its first statement, so
        /// the counter reset below still runs before any goals panel appears.
        /// </summary>
        public void StartLevel(int levelNo, HashSet<BoosterType> selectedBoosters)
        {
            LevelManager.Instance.LoadLevel(levelNo, selectedBoosters, LevelType.Master);
            state = BoardState.Lock;
            StartCoroutine(ShowGoalsStartPopup());
            usedPowerUpCount = 0;
        }

        /// <summary>
        /// The guard makes repeated calls do nothing, but unlike FailLevel it does not check for
        /// Fail, so a completion can replace a fail. Rewards are committed at once: one star, plus
        /// 100 coins on a hard level or 50 otherwise. For example, a normal level gives 1 star and
        /// 50 coins before any popup is shown.
        /// </summary>
        public void CompleteLevel()
        {
            if(state != BoardState.Complete)
            {
                state = BoardState.Complete;
                HintManager.Instance.Clear();

                match3ResultTracker.OnMatch3End(true, LimitManager.Instance.GetRemainingMoves(), LevelManager.Instance.currentLevelData.moveLimit);

                starExchangeData = new ExchangeData(ExchangeType.EXTERNAL, (int)ScoreType.Star, 1);
                if(LevelManager.Instance.IsHardLevel(LevelManager.Instance.currentLevelNo, LevelType.Master))
                {
                    coinExchangeData = new ExchangeData(ExchangeType.EXTERNAL, (int)ScoreType.Coin, 100);
                } 
                else
                {
                    coinExchangeData = new ExchangeData(ExchangeType.EXTERNAL, (int)ScoreType.Coin, 50);
                }
                exchangeManager.CommitExchange(coinExchangeData, 100001, 0);
                exchangeManager.CommitExchange(starExchangeData, 100001, 0);

                StartCoroutine(ShowGoalsCompletePopup());

                MetricsManager.Instance.SendLevelCompleteLogs();
                MetricsManager.Instance.SendLevelLogs();

                Match3ResultTracker.Instance.ResetTryCount();
            }

        }
        /// <summary>
        /// Ignored once the level is Complete, so a completion always takes priority over a fail
        /// that comes later.
        /// </summary>
        public void FailLevel()
        {
            if(state != BoardState.Fail && state != BoardState.Complete)
            {
                state = BoardState.Fail;
                StartCoroutine(ShowFailPopup());
                MetricsManager.Instance.SendLevelLogs();
            }

        }
        /// <summary>
        /// Unlike UnlockUserActions it skips the end-state guard, so it is what moves a board out
        /// of Fail back into play.
        /// </summary>
        public void ContinueLevel()
        {
            state = BoardState.Unlocked;
        }

        public void DebugEnd()
        {
            this.CompleteLevel();
        }

        public void DebugFail()
        {
            this.FailLevel();
        }

        /// <summary>
        /// After loading finishes, the panel shows for 1.5 s and gets 0.5 s to hide, so play opens
        /// about 2 s after loading. CheckBoard starts either in the multi-board animation's
        /// callback or at once.
        /// </summary>
        protected IEnumerator ShowGoalsStartPopup()
        {
            yield return new WaitUntil(()=> { return !loadingManager.IsLoading(); });

            goalsStartPanel.gameObject.SetActive(true);
            goalsStartPanel.Init();
            goalsStartPanel.Show();
            yield return new WaitForSeconds(1.5f);
            goalsStartPanel.Hide();
            yield return new WaitForSeconds(0.5f);
            goalsStartPanel.gameObject.SetActive(false);

            if(BoardManager.Instance.IsMultipleBoard())
            {
                BoardManager.Instance.StartMultipleBoardAnimation(() => 
                {
                    StartCoroutine(CheckBoard());
                });
            }
            else
            {
                StartCoroutine(CheckBoard());
            }


        }

        /// <summary>
        /// Input was locked by StartLevel, and each branch decides when it opens. Tutorials get
        /// input before they start, boosters open it only through their callback after a 0.2 s
        /// pause, and otherwise it opens at once.
        /// </summary>
        protected IEnumerator CheckBoard()
        {
            if(Match3TutorialManager.Instance.HasTutorial())
            {
                UnlockUserActions();
                Match3TutorialManager.Instance.StartTutorials();
            }
            else if(BoosterManager.Instance.IsAnyBoosterSelected())
            {
                yield return new WaitForSeconds(0.2f);
                // Input is unlocked in the callback, once the boosters have finished playing.
                BoosterManager.Instance.ActivateBoosters(() => 
                {
                    UnlockUserActions();
                });
            }
            else
            {
                UnlockUserActions();
            }
        }

        /// <summary>
        /// The life and the level increase are committed before any animation. After 1 s, the
        /// coroutine polls every 0.25 s until no registered animation remains, then slides the
        /// panel down from y = 1000 to 0 over 0.5 s.
        /// </summary>
        protected IEnumerator ShowGoalsCompletePopup()
        {

            LimitManager.Instance.moveLimitView.UpdateMoveLimitView();

            lifeManager.GainLife(1, 100001, 0, MetricsManager.Instance.GenerateLogExtras());
            MockScoreManager.Instance.IncreaseAndCommitLevel();

            yield return new WaitForSeconds(1.0f);

            while(AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
            {
                yield return new WaitForSeconds(0.25f);
            }

            goalsCompletePanel.SetActive(true);

            RectTransform panelTransform = goalsCompletePanel.GetComponent<RectTransform>();
            panelTransform.anchoredPosition = new Vector2(0.0f, 1000.0f);
            panelTransform.DOAnchorPosY(0.0f, 0.5f).SetEase(Ease.OutBack);

            TargetManager.Instance.targetsView.SetCoinItemView();

            // This wait includes the 0.5 s slide-in, so the panel rests on screen for about 1 s
            // before it slides back up.
            yield return new WaitForSeconds(1.5f);

            panelTransform.DOAnchorPosY(1000.0f, 0.5f).SetEase(Ease.InBack);
            yield return new WaitForSeconds(0.5f);

            goalsCompletePanel.SetActive(false);

            yield return new WaitForSeconds(0.25f);

            // Level 1 (and any lower number) and level 54 skip the leftover power-up and move
            // passes and award 0 extra coins. Every other level reaches the popup only at the end
            // of the UseRemainingPowerUps and UseRemainingMoves chain.
            if(LevelManager.Instance.currentLevelNo > 1 && LevelManager.Instance.currentLevelNo != 54)
            {
                StartCoroutine(this.UseRemainingPowerUps());
            } 
            else
            {
                extraCoinExchangeData = new ExchangeData(ExchangeType.EXTERNAL, (int)ScoreType.Coin, 0);
                exchangeManager.CommitExchange(extraCoinExchangeData, 100001, 0);

                popupManager.Show<LevelSuccessPopup>().Init(starExchangeData, coinExchangeData, extraCoinExchangeData);
            }
        }

        /// <summary>
        /// Runs in two phases. Rainbow drops fire one at a time, with a fresh board scan after
        /// each, so the next one is searched on the board the previous one left behind. After that,
        /// every other power-up found in one scan fires in sorted order, and scans repeat until one
        /// comes back empty.
        /// </summary>
        protected IEnumerator UseRemainingPowerUps()
        {
            bool searchRainbow = true;
            while(searchRainbow)
            {
               // The break keeps this list to at most one entry, the first rainbow in the board's
               // enumeration order.
               List<SquarePosition> rainbowPositions = new List<SquarePosition>();
               foreach (SquareModel squareModel in BoardManager.Instance)
               {
                    if(squareModel.HasDrop() && !squareModel.HasObstacle() && squareModel.container.drop.type == DropType.Rainbow)
                    {
                        rainbowPositions.Add(squareModel.pos);
                        break;
                    }
               }
               if(rainbowPositions.Count > 0)
               {
                    if(PowerUpManager.Instance.UsePowerUp(rainbowPositions[0]))
                    {
                        usedPowerUpCount++;

                        if(usedPowerUpCount >= useAdditionalDropAfter)
                        {
                            SpawnManager.Instance.SetAdditionalDropMode();
                        }

                    }
                    searchRainbow = true;
               } 
               else
               {
                    searchRainbow = false;
               }

               // Waits for animations after each pass, including the final empty scan, so the next
               // phase starts on a settled board.
               while(AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
               {
                   yield return new WaitForSeconds(0.25f);
               }
            }

            
            bool searchPowerUp = true;
            while(searchPowerUp)
            {
                // Collects every power-up from a single scan; new power-ups created while these
                // fire are picked up by the next scan.
                List<SquarePosition> powerUpPositions = new List<SquarePosition>();
                foreach (SquareModel squareModel in BoardManager.Instance)
                {
                    if(squareModel.HasDrop() && !squareModel.HasObstacle() && PowerUpManager.Instance.IsPowerUp(squareModel.container.drop))
                    {
                        powerUpPositions.Add(squareModel.pos);
                    }
                }

                if(powerUpPositions.Count > 0)
                {
                    SortSquarePositions(powerUpPositions);

                    foreach(var position in powerUpPositions)
                    {

                        if(PowerUpManager.Instance.UsePowerUp(position))
                        {
                            usedPowerUpCount++;

                            if(usedPowerUpCount >= useAdditionalDropAfter)
                            {
                                SpawnManager.Instance.SetAdditionalDropMode();
                            }

                        }

                        // Staggers the firing by 0.1 s per power-up; the wait happens even when
                        // UsePowerUp returns false.
                        yield return new WaitForSeconds(0.1f);
                    }

                    searchPowerUp = true;
                } 
                else
                {
                    searchPowerUp = false;
                }

                while(AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
                {
                    yield return new WaitForSeconds(0.25f);
                }

            }

            // Once no power-up remains, control moves to the move-conversion pass, which may hand
            // control back here.
            StartCoroutine(this.UseRemainingMoves());
        }

        /// <summary>
        /// Spends up to min(moves, candidates − 10) moves, each on one random square, so at least
        /// ten candidates are left unchanged. For example, 7 moves and 15 candidates give min(7, 5)
        /// = 5 trails, while 3 moves and 30 candidates give 3. With no moves left or 10 or fewer
        /// candidates, the extra coins are committed and the popup opens.
        /// </summary>
        protected IEnumerator UseRemainingMoves()
        {
            int moves = LimitManager.Instance.GetRemainingMoves();
            List<SquareModel> randomSquares = RandomPowerUpPositions();
            if(moves > 0 && randomSquares.Count > 10)
            {
                List<SquarePosition> positions = new List<SquarePosition>();
                // The bound stays fixed during the loop: moves is a local copy and randomSquares
                // is not changed.
                for(int i = 0; i < Mathf.Min(moves, randomSquares.Count - 10); i++)
                {
                    
                    SquarePosition randomPosition = randomSquares[i].pos;
                    Vector2 targetPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(randomPosition);

                    // Trail objects come from the TrashMan pool, so the renderer is cleared to
                    // keep a reused trail from drawing its old path.
                    GameObject trailObj = TrashMan.spawn(powerUpTrailObject, powerUpTrailStart.position, Quaternion.identity);
                    CreatePowerUpTrailComponent powerUpTrailComponent = trailObj.GetComponent<CreatePowerUpTrailComponent>();
                    powerUpTrailComponent.trailRenderer.Clear();
                    Vector2 diff = (Vector2) powerUpTrailStart.position - targetPosition;
                    // Dividing distance by speed keeps every trail moving at the same speed; a
                    // trail 6 units from the start with speed 12 takes 0.5 s.
                    float duration = diff.magnitude / powerUpTrailComponent.speed;

                    trailObj.transform.DOMoveX(targetPosition.x, duration).SetEase(Ease.Linear);
                    // X moves linearly while Y uses one of two eases picked at random, which
                    // curves the path. The power-up is created only when the Y tween completes,
                    // and the trail returns to the pool waitDuration later.
                    trailObj.transform.DOMoveY(targetPosition.y, duration).SetEase(UnityEngine.Random.Range(0, 2) == 0 ? powerUpTrailComponent.yEase1 : powerUpTrailComponent.yEase2).OnComplete(
                        ()=> 
                    {

                        CreateRandomPowerUpAt(randomPosition);
                        DOTween.Sequence().AppendInterval(powerUpTrailComponent.waitDuration).OnComplete(
                            ()=> 
                            {
                                TrashMan.despawn(trailObj);
                            }
                        );
                    });

                    // The position is recorded and the move spent as soon as the trail launches,
                    // even though the power-up appears only when the trail arrives.
                    positions.Add(randomPosition);
                    LimitManager.Instance.TriggerMove();
                    LimitManager.Instance.moveLimitView.Shake();
                    yield return new WaitForSeconds(powerUpTrailComponent.durationBetween);

                }
                // Gives the trails time to land and create their power-ups before those positions
                // are fired.
                yield return new WaitForSeconds(1.5f);

                // Fired in the same row-then-column order as leftover power-ups.
                SortSquarePositions(positions);

                foreach(var position in positions)
                {

                   if(PowerUpManager.Instance.UsePowerUp(position))
                   {
                       usedPowerUpCount++;

                        if(usedPowerUpCount >= useAdditionalDropAfter)
                        {
                            SpawnManager.Instance.SetAdditionalDropMode();
                        }


                   }

                   yield return new WaitForSeconds(0.1f);
                }

                while(AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
                {
                    yield return new WaitForSeconds(0.25f);
                }

                // Spending moves creates new power-ups, so the power-up pass runs again. That pass
                // then calls back here, and the chain ends when no move is left or ten or fewer
                // candidate squares are.
                StartCoroutine(this.UseRemainingPowerUps());
            } 
            else
            {

                // The extra-coin amount comes from targetsView.extraCoinAmount, which may have
                // grown during the chain; all three records then go to the success popup.
                extraCoinExchangeData = new ExchangeData(ExchangeType.EXTERNAL, (int)ScoreType.Coin, TargetManager.Instance.targetsView.extraCoinAmount);
                exchangeManager.CommitExchange(extraCoinExchangeData, 100001, 0);

                popupManager.Show<LevelSuccessPopup>().Init(starExchangeData, coinExchangeData, extraCoinExchangeData);
            }


        }

        /// <summary>
        /// Polls every 0.25 s until no registered animation remains, so the out-of-moves popup
        /// never opens over running effects.
        /// </summary>
        protected IEnumerator ShowFailPopup()
        {
            while(AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
            {
                yield return new WaitForSeconds(0.25f);
            }
            // The state is checked again after waiting, because a level can complete while
            // animations drain after a fail; CompleteLevel's coroutine then gives the extra coins
            // and shows the success popup.
            if(state == BoardState.Fail)
            {
                // Extra 0.5 s pause once the board is still and still failed.
                yield return new WaitForSeconds(0.5f);
                popupManager.Show<LevelOutOfMovesPopup>().Init();
            }
        }

        /// <summary>
        /// Candidates are Base squares with a container and a drop, no obstacle, and a drop that is
        /// neither a power-up nor a cookie. The whole list is returned shuffled, and
        /// UseRemainingMoves takes a prefix of it, which makes the chosen squares random.
        /// </summary>
        public List<SquareModel> RandomPowerUpPositions()
        {
            List<SquareModel> squareModels = new List<SquareModel>();
            foreach (SquareModel squareModel in BoardManager.Instance)
            {
                if(squareModel.type == SquareType.Base && ContainerManager.Instance.HasContainerAt(squareModel.pos) &&  squareModel.HasDrop() && !squareModel.HasObstacle() && !PowerUpManager.Instance.IsPowerUp(squareModel.container.drop) && !DropManager.Instance.IsCookie(squareModel.container.drop.type))
                {
                    squareModels.Add(squareModel);
                }
            }

            squareModels.Shuffle();

            return squareModels;
        }

        /// <summary>
        /// The square's container is removed and destroyed, and a power-up is created in its place.
        /// The choice depends on the level: above level 3, any of four types; on level 3,
        /// horizontal firework, vertical firework or plane; below level 3, only the two fireworks.
        /// The upper bound of the integer Random.Range is exclusive.
        /// </summary>
        private void CreateRandomPowerUpAt(SquarePosition position)
        {

            GameObject particleObj = Instantiate(powerUpCreateParticle, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
            SquareModel squareModel = BoardManager.Instance.GetSquare(position);
            ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(squareModel));

            int powerUpChoice = 0;

            if(FluxCore.SingletonComponent<LevelManager>.Instance.currentLevelNo > 3)
            {
                powerUpChoice = UnityEngine.Random.Range(0, 4);
            }
            else if(FluxCore.SingletonComponent<LevelManager>.Instance.currentLevelNo == 3)
            {
                powerUpChoice = UnityEngine.Random.Range(0, 3);
            }
            else
            {
                powerUpChoice = UnityEngine.Random.Range(0, 2);
            }

            if(powerUpChoice == 0)
            {
                DropManager.Instance.CreatePowerUp(squareModel.pos, DropType.FireworkHorizontal, true, ()=>{}, ()=>{});
            }
            else if(powerUpChoice == 1)
            {
                DropManager.Instance.CreatePowerUp(squareModel.pos, DropType.FireworkVertical, true, ()=>{}, ()=>{});
            }
            else if(powerUpChoice == 2)
            {
                DropManager.Instance.CreatePowerUp(squareModel.pos, DropType.Plane, true, ()=>{}, ()=>{});
            }
            else
            {
                DropManager.Instance.CreatePowerUp(squareModel.pos, DropType.Bomb, true, ()=>{}, ()=>{});
            }


        }

        /// <summary>
        /// Sorts in place by descending row, then by ascending column within a row; for example
        /// (2,5), (4,1), (4,0) become (4,0), (4,1), (2,5).
        /// </summary>
        private void SortSquarePositions(List<SquarePosition> positions)
        {
            positions.Sort((SquarePosition p1, SquarePosition p2) =>
            {
                if (p1.row != p2.row)
                {
                    return p2.row.CompareTo(p1.row);
                }
                else
                {
                    return p1.col.CompareTo(p2.col);
                }
            });
        }

        /// <summary>
        /// Only coroutines on this component stop; tweens that have already started keep running.
        /// Rewards committed by CompleteLevel stay committed even if the chain that leads to the
        /// popup is cut off.
        /// </summary>
        public void Clear()
        {
            state = BoardState.Unlocked;
            this.StopAllCoroutines();

            if(popupManager.IsOpen<LevelOutOfMovesPopup>())
            {
                popupManager.Hide<LevelOutOfMovesPopup>();
            }

        }

    }
}
