using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers.exchangeManager;
using FluxCore;
using FluxCore.DataGenerator;
using UnityEngine;

namespace com.calnero.managers.inventoryManager
{
    /// <summary>
    /// The player's scores (coins, stars, lives ...) and boosters, kept in the flux data under
    /// "Inventory" so they survive a restart. The handler of each exchange type decides whether a
    /// change is allowed and what value is stored; a refused change leaves everything as it was.
    /// </summary>
    public class InventoryManager : BaseManager<InventoryManager>
    {
        private const string FluxDataKey = "Inventory";

        /// <summary>What a new player starts with: no coins or stars, and full lives.</summary>
        private static readonly Dictionary<ScoreType, int> StartingScores = new Dictionary<ScoreType, int>
        {
            { ScoreType.Coin, 0 },
            { ScoreType.Star, 0 },
            { ScoreType.Life, 5 }
        };

        private readonly Dictionary<ExchangeType, IInventoryHandler> _handlers = new Dictionary<ExchangeType, IInventoryHandler>();

        public event Action<ExchangeData> OnInventoryProcess;

        protected override bool IsUseAssetLoader { get { return false; } }

        /// <summary>Read from DataManager each time, as a choice of the remote save replaces it.</summary>
        private FluxInventoryData Data
        {
            get { return DataManager.Instance.GetFluxData<FluxInventoryData>(FluxDataKey); }
        }

        /// <summary>The game's handlers, registered as soon as the manager exists.</summary>
        private void Awake()
        {
            AddHandler(new ScoreInventoryHandler());
            AddHandler(new BoosterInventoryHandler());
        }

        protected override bool CanInitialize()
        {
            return base.CanInitialize() && DataManager.Instance.IsReady();
        }

        /// <summary>
        /// Fills in the starting scores that the inventory lacks, so the coin entry is always there.
        /// </summary>
        protected override IEnumerator InitializeManager()
        {
            Dictionary<string, int> scores = Data.Score;
            foreach (var pair in StartingScores.Where(p => !scores.ContainsKey(((int)p.Key).ToString())))
            {
                scores[((int)pair.Key).ToString()] = pair.Value;
            }
            Save();
            SetManagerReady();
            yield break;
        }

        private void AddHandler(IInventoryHandler handler)
        {
            _handlers[handler.Type] = handler;
        }

        /// <summary>The handler of the type, or null when none takes it.</summary>
        public IInventoryHandler GetHandler(ExchangeType type)
        {
            IInventoryHandler handler;
            return _handlers.TryGetValue(type, out handler) ? handler : null;
        }

        /// <summary>The stored value; 0 when nothing is stored.</summary>
        public int GetValue(ExchangeType type, int subType)
        {
            Dictionary<string, int> store = GetStore(type);
            int value;
            return store != null && store.TryGetValue(subType.ToString(), out value) ? value : 0;
        }

        /// <summary>
        /// Applies the exchange if its handler finds it valid: stores and saves the handler's clamped
        /// value, logs the change with its reason and extra details, then raises OnInventoryProcess.
        /// Returns false, changing nothing, when the handler refuses it or no handler takes its type.
        /// </summary>
        public bool Process(ExchangeData exchange, int reasonId = 0, int reasonItemId = 0, Dictionary<string, object> extra = null)
        {
            IInventoryHandler handler = GetHandler(exchange.Type);
            if (handler == null)
            {
                LogManager.sendLogErrorEvent("No inventory handler for " + exchange.Type, LogPriority.Error, "InventoryManager", "Process");
                return false;
            }

            int amount = GetValue(exchange.Type, exchange.SubType);
            if (!handler.IsValid(amount, exchange, reasonId, reasonItemId))
            {
                return false;
            }

            int value = handler.Clamp(amount, exchange, reasonId, reasonItemId);
            GetStore(exchange.Type)[exchange.SubType.ToString()] = value;
            Save();
            string extraText = extra == null ? "" : " {" + string.Join(", ", extra.Select(p => p.Key + "=" + p.Value)) + "}";
            Debug.Log("Inventory " + exchange.Type + "/" + exchange.SubType + ": " + amount + " -> " + value + ", reason " + reasonId + " item " + reasonItemId + extraText);

            handler.OnProcessed(value, exchange, reasonId, reasonItemId);
            if (OnInventoryProcess != null)
            {
                OnInventoryProcess(exchange);
            }
            return true;
        }

        private Dictionary<string, int> GetStore(ExchangeType type)
        {
            switch (type)
            {
                case ExchangeType.Score:
                    return Data.Score;
                case ExchangeType.Booster:
                    return Data.Booster;
                default:
                    return null;
            }
        }

        protected override void SaveFluxData(bool isImmediate)
        {
            DataManager.Instance.SyncFluxData(FluxDataKey, Data, isImmediate);
        }

        public override void AddDelegate(ISubscriber subscriber)
        {
        }

        public override void RemoveDelegate(ISubscriber subscriber)
        {
        }
    }
}
