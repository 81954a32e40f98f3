/*
 * Supplies and sells the offers shown when the player runs out of moves. The offer collection is
 * read asynchronously when the manager initializes, and the manager reports ready only from the
 * load callback. GetOfferInfo narrows the offers by the player's level and test group and picks
 * one by its order. PurchaseOffer charges jewels for the chosen offer, then adds moves and
 * power-ups and resumes the level.
 */
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Match3;
using UnityEngine;
using Zenject;
using FluxCore;
using System.Linq;
using com.calnero.core.assetloader;

namespace Match3
{
    public class OutOfMovesOfferManager : BaseManager<OutOfMovesOfferManager>
    {
        [Inject]
        InventoryManager inventoryManager;

        /// <summary>
        /// Null until the load callback runs; GetOfferInfo dereferences it, so it can only be used
        /// once the manager is ready.
        /// </summary>
        OutOfMovesOfferCollection offers;
        
        const string collectionPath = "OutOfMovesOffers";

        /// <summary>
        /// The coroutine finishes at once. Readiness is signalled by SetManagerReady inside the
        /// load callback, not by this coroutine ending.
        /// </summary>
        protected override IEnumerator InitializeManager()
        {
            Load();
            yield break;
        }

        private void Load()
        {
            AssetLoaderService.AssetLoader
                .ReadCollection<OutOfMovesOfferCollection>(collectionPath, 
                (c)=> {
                    offers = c;
                    SetManagerReady();
                });
        }

        /// <summary>
        /// Keeps offers whose minLevel is at or below the current level, then those flagged for
        /// test group A, B or C; any other group keeps them all. If no remaining offer has order
        /// equal to offerIndex, the one with the highest order is returned: orders 1, 2, 3 with
        /// index 5 give the order-3 offer. Last throws InvalidOperationException when nothing
        /// passes the filters.
        /// </summary>
        public OutOfMovesOfferInfo GetOfferInfo(int offerIndex)
        {
            var testGroup = SingletonComponent<FluxManager>.Instance.getTestGroup();
            var allowedOffers = offers.OutOfMovesOffers.FindAll(o => o.minLevel <= SingletonComponent<MockScoreManager>.Instance.GetLevel());
            var filteredOffers = new List<OutOfMovesOfferInfo>();
            foreach (var o in allowedOffers)
            {
                if (testGroup == "A")
                {
                    if(o.testGroupA)
                    {
                        filteredOffers.Add(o);
                    }
                }
                else if (testGroup == "B")
                {
                    if (o.testGroupB)
                    {
                        filteredOffers.Add(o);
                    }
                }
                else if (testGroup == "C")
                {
                    if (o.testGroupC)
                    {
                        filteredOffers.Add(o);
                    }
                }
                else
                {
                    filteredOffers.Add(o);
                }
            }

            var offerInfo = filteredOffers.Find(o => o.order == offerIndex);
            if (offerInfo == null)
            {
                filteredOffers.Sort((o1,o2) => o1.order.CompareTo(o2.order)); 
                offerInfo = filteredOffers.Last();    
            }
            return offerInfo;
        }

        /// <summary>
        /// Returns false and changes nothing when the jewel balance is below coinPrice. Otherwise
        /// the price is deducted first, then moves are added and power-ups created before the level
        /// continues and hints are reset.
        /// </summary>
        public bool PurchaseOffer(OutOfMovesOfferInfo offerInfo)
        {
            var coinBalance = inventoryManager.GetValue(ExchangeType.Score, ScoreType.Jewel);
            if (coinBalance >= offerInfo.coinPrice)
            {
                // take coin.
                inventoryManager.Process(new ExchangeData(ExchangeType.Score, 1, -offerInfo.coinPrice), 100009, offerInfo.id, MetricsManager.Instance.GenerateLogExtras());
                // give boosters.
                var dropTypes = new List<DropType>();

                for (int i = 0; i < offerInfo.planeAmount; i++)
                {
                    dropTypes.Add(DropType.Plane);
                }
                for (int i = 0; i < offerInfo.bombAmount; i++)
                {
                    dropTypes.Add(DropType.Bomb);
                }
                for (int i = 0; i < offerInfo.rainbowAmount; i++)
                {
                    dropTypes.Add(DropType.Rainbow);
                }
                // Random.Range with int bounds excludes the upper bound, so each firework is
                // horizontal or vertical with equal chance.
                for (int i = 0; i < offerInfo.fireworkAmount; i++)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        dropTypes.Add(DropType.FireworkHorizontal);
                    }
                    else
                    {
                        dropTypes.Add(DropType.FireworkVertical);
                    }
                }
                // give move.
                LimitManager.Instance.AddMove(offerInfo.moveAmount);
                MetricsManager.Instance.RecordExtraMoveBuy();
                LimitManager.Instance.moveLimitView.Shake();
                BoosterManager.Instance.CreatePowerUps(dropTypes.ToArray());
                StateManager.Instance.ContinueLevel();
                HintManager.Instance.Reset();
                return true;
            }
            // Insufficient amount of Jewels.
            else
            {
                return false;
            }
        }

        /// <summary>
        /// No subscribers are kept by this manager.
        /// </summary>
        public override void AddDelegate(ISubscriber subscriber) {}
        public override void RemoveDelegate(ISubscriber subscriber) {}
    }
}
