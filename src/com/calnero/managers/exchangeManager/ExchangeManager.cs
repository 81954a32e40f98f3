using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers.inventoryManager;
using Zenject;

namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// Applies exchanges through the handler of their type, a list all or nothing. A committed
    /// exchange is applied at once, so a reward is kept even if the game closes before it is shown;
    /// submitting it later, when it is shown, grants nothing more.
    /// </summary>
    public class ExchangeManager : BaseManager<ExchangeManager>
    {
        [Inject] private DiContainer _container;
        [Inject] private InventoryManager _inventoryManager;

        private readonly Dictionary<ExchangeType, IExchangeHandler> _handlers = new Dictionary<ExchangeType, IExchangeHandler>();
        /// <summary>Committed exchanges that are not submitted yet.</summary>
        private readonly List<ExchangeData> _committedExchanges = new List<ExchangeData>();

        protected override bool IsUseAssetLoader { get { return false; } }

        /// <summary>Waits for injection, which the handlers need too, and for the inventory.</summary>
        protected override bool CanInitialize()
        {
            return base.CanInitialize() && _container != null && _inventoryManager.IsReady();
        }

        /// <summary>Registers the game's handlers, injected by the container that injected this manager.</summary>
        protected override IEnumerator InitializeManager()
        {
            AddHandler(new ScoreExchangeHandler());
            AddHandler(new BoosterExchangeHandler());
            SetManagerReady();
            yield break;
        }

        private void AddHandler(IExchangeHandler handler)
        {
            _container.Inject(handler);
            _handlers[handler.Type] = handler;
        }

        /// <summary>The ready handler of the type, or null.</summary>
        private IExchangeHandler GetHandler(ExchangeType type)
        {
            IExchangeHandler handler;
            return _handlers.TryGetValue(type, out handler) && handler.IsReady() ? handler : null;
        }

        /// <summary>Not valid when no ready handler takes the exchange's type.</summary>
        public ExchangeResult CheckExchangeValidity(ExchangeData exchange, int reasonId = 0, int reasonItemId = 0)
        {
            IExchangeHandler handler = GetHandler(exchange.Type);
            return handler != null ? handler.CheckExchangeValidity(exchange, reasonId, reasonItemId) : new ExchangeResult();
        }

        /// <summary>
        /// Applies every exchange or none: false, with nothing changed, if any is not valid or if one
        /// fails once the ones before it are applied (e.g. two prices that together cost more than
        /// the balance); those are then rolled back.
        /// </summary>
        public bool ProcessExchangesAtomic(List<ExchangeData> exchanges, int reasonId, int reasonItemId)
        {
            if (exchanges.Any(exchange => !CheckExchangeValidity(exchange, reasonId, reasonItemId).isValid))
            {
                return false;
            }

            var appliedChanges = new List<ExchangeData>();
            foreach (ExchangeData exchange in exchanges)
            {
                int before = _inventoryManager.GetValue(exchange.Type, exchange.SubType);
                if (!GetHandler(exchange.Type).OnProcessExchange(exchange, reasonId, reasonItemId))
                {
                    Rollback(appliedChanges, reasonId, reasonItemId);
                    return false;
                }
                appliedChanges.Add(new ExchangeData(exchange.Type, exchange.SubType, _inventoryManager.GetValue(exchange.Type, exchange.SubType) - before));
            }
            return true;
        }

        /// <summary>
        /// Undoes the changes, last first. The handlers roll back with the same call they process
        /// with, so each gets the inverse of the change as it was stored (after any cap).
        /// </summary>
        private void Rollback(List<ExchangeData> appliedChanges, int reasonId, int reasonItemId)
        {
            for (int i = appliedChanges.Count - 1; i >= 0; i--)
            {
                ExchangeData change = appliedChanges[i];
                GetHandler(change.Type).OnRollbackExchange(new ExchangeData(change.Type, change.SubType, -change.Value), reasonId, reasonItemId);
            }
        }

        public bool CommitExchange(ExchangeData exchange, int reasonId, int reasonItemId = 0)
        {
            return CommitExchanges(new List<ExchangeData> { exchange }, reasonId, reasonItemId);
        }

        /// <summary>Applies the exchanges all or nothing, and keeps them for SubmitExchange.</summary>
        public bool CommitExchanges(IEnumerable<ExchangeData> exchanges, int reasonId = 0, int reasonItemId = 0)
        {
            List<ExchangeData> list = exchanges.ToList();
            if (!ProcessExchangesAtomic(list, reasonId, reasonItemId))
            {
                return false;
            }
            _committedExchanges.AddRange(list);
            return true;
        }

        /// <summary>
        /// A committed exchange was applied when committed, so it is only taken off the committed
        /// ones; an exchange that was never committed is applied now.
        /// </summary>
        public bool SubmitExchange(ExchangeData exchange, int reasonId)
        {
            if (_committedExchanges.Remove(exchange))
            {
                return true;
            }
            return ProcessExchangesAtomic(new List<ExchangeData> { exchange }, reasonId, 0);
        }

        public override void AddDelegate(ISubscriber subscriber)
        {
        }

        public override void RemoveDelegate(ISubscriber subscriber)
        {
        }
    }
}
