using System.Collections.Generic;
using System.Linq;
using Core.Model;
using FluxCore.DataGenerator;
using Store;
using UnityEngine;
using Zenject;

namespace FluxCore
{
    /// <summary>
    /// Sells the bank's packages, read from Resources/FluxPackages. A package with a price in a "#"
    /// currency is paid in the game: the payment handler charges the player's balance, then gives
    /// the items (refunding if it cannot). Any other package is bought from the app store; once the
    /// store says it is paid, the payment handler gives the items and the price is added to the
    /// player's total payment. Subscribers are told how each purchase ended.
    /// </summary>
    public class FluxPaymentManager : SingletonComponent<FluxPaymentManager>
    {
        private const string PackagesPath = "FluxPackages";
        private const string InGameCurrencyMark = "#";
        private const string CommonDataKey = "Common";
        private const int StoreCartActionId = 1610;

        [Inject] private IPaymentHandler _paymentHandler;
        [Inject] private DataManager _dataManager;

        private readonly List<IPaymentSubscriber> _subscribers = new List<IPaymentSubscriber>();
        private List<Package> _packages;

        public List<Package> GetPackages()
        {
            if (_packages == null)
            {
                _packages = JsonSupport.LoadFromResources(PackagesPath, new List<Package>());
            }
            return _packages;
        }

        /// <summary>
        /// The package's price for the bank: the handler prices in-game packages; a store package
        /// shows its store price.
        /// </summary>
        public PackageInfo GetProductInfo(Package package)
        {
            if (GetInGamePrice(package) != null)
            {
                return _paymentHandler.fillInGamePackageInfo(package);
            }
            PackagePrice storePrice = GetStorePrice(package);
            return new PackageInfo
            {
                availableToPurchase = storePrice != null && storePrice.price.HasValue,
                isoCurrencyCode = storePrice != null ? storePrice.currency : null,
                localizedPrice = storePrice != null && storePrice.price.HasValue ? (decimal)storePrice.price.Value : 0m
            };
        }

        public void BuyPackage(Package package)
        {
            PackagePrice inGamePrice = GetInGamePrice(package);
            if (inGamePrice != null)
            {
                if (!_paymentHandler.makeInGamePayment(package, inGamePrice))
                {
                    OnPaymentFailed(package);
                }
                else if (!_paymentHandler.settlePayment(package))
                {
                    _paymentHandler.failPayment(package, inGamePrice);
                    OnPaymentFailed(package);
                }
                else
                {
                    OnPaymentSuccess(package);
                }
                return;
            }

            AppStore.Purchase(package.productId, isPaid =>
            {
                if (!isPaid)
                {
                    _paymentHandler.failPayment(package);
                    OnPaymentFailed(package);
                }
                else if (!_paymentHandler.settlePayment(package))
                {
                    LogManager.sendLogErrorEvent("Paid package " + package.productId + " could not be given", LogPriority.Urgent, "FluxPaymentManager", "BuyPackage");
                    OnPaymentFailed(package);
                }
                else
                {
                    AddTotalPayment(GetStorePrice(package));
                    OnPaymentSuccess(package);
                }
            });
        }

        public void AddDelegate(IPaymentSubscriber subscriber)
        {
            if (!_subscribers.Contains(subscriber))
            {
                _subscribers.Add(subscriber);
            }
        }

        public void RemoveDelegate(IPaymentSubscriber subscriber)
        {
            _subscribers.Remove(subscriber);
        }

        private void OnPaymentSuccess(Package package)
        {
            SingletonComponent<LogManager>.Instance.logAction(StoreCartActionId, package.id ?? 0, _paymentHandler.createExtra(package));
            foreach (IPaymentSubscriber subscriber in LiveSubscribers())
            {
                subscriber.OnPaymentSuccess(package);
            }
        }

        /// <summary>A purchase here is paid or not; the player cannot cancel one, so userCanceled is false.</summary>
        private void OnPaymentFailed(Package package)
        {
            foreach (IPaymentSubscriber subscriber in LiveSubscribers())
            {
                subscriber.OnPaymentFailed(package, false);
            }
        }

        /// <summary>A copy, so subscribers may come and go while they are told; destroyed ones are dropped.</summary>
        private List<IPaymentSubscriber> LiveSubscribers()
        {
            _subscribers.RemoveAll(s => s is Object && (Object)s == null);
            return _subscribers.ToList();
        }

        private void AddTotalPayment(PackagePrice storePrice)
        {
            var commonData = _dataManager.GetFluxData<FluxCommonData>(CommonDataKey);
            commonData.TotalPayment += storePrice != null && storePrice.price.HasValue ? storePrice.price.Value : 0;
            _dataManager.SyncFluxData(CommonDataKey, commonData, true);
        }

        private static PackagePrice GetInGamePrice(Package package)
        {
            return package.prices.FirstOrDefault(p => p.currency != null && p.currency.Contains(InGameCurrencyMark));
        }

        private static PackagePrice GetStorePrice(Package package)
        {
            return package.prices.FirstOrDefault(p => p.currency != null && !p.currency.Contains(InGameCurrencyMark));
        }
    }
}
