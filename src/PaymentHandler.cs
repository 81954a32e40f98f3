/*
 * Connects the payment manager's in-game purchase hooks to the inventory. A price whose currency
 * code contains '#' is paid in Score subtype 1: makeInGamePayment removes salePrice from it, and
 * failPayment adds the same salePrice back. settlePayment turns the package items into exchanges
 * and passes them to ProcessExchangesAtomic, or returns false if any item cannot be mapped.
 */
using System;
using System.Collections.Generic;
using com.calnero.managers.analyticsManager;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Core.Model;
using FluxCore;

public class PaymentHandler : IPaymentHandler
{
    public Dictionary<string, object> createExtra(Package package)
    {
        return null;
    }

    public void failPayment(Package package = null, PackagePrice price = null)
    {
        // Nothing happens without both arguments or with an empty currency code.
        if (package != null && price != null && !String.IsNullOrEmpty(price.currency)) {
            if (price.currency.Contains("#")) {
                // Without a sale price, nothing is added back.
                if (price.salePrice.HasValue) {
                    SingletonComponent<InventoryManager>.Instance.Process(new ExchangeData(ExchangeType.Score, 1, (int) price.salePrice.Value), 0);
                }
            } else {
                LogManager.sendLogErrorEvent("Unknown ingame currency code " + price.currency, LogPriority.Urgent);
            }
        }
    }

    public PackageInfo fillInGamePackageInfo(Package package)
    {
        // Stays int.MaxValue when the '#' price has no value.
        int number = int.MaxValue;
        // Reads price here, while the payment methods use salePrice; the first price whose
        // currency contains '#' is used, and one must exist.
        double? price = package.prices.Find(p => p.currency.Contains("#")).price;
        if (price.HasValue) {
            number = (int) price.Value;
        }
        return new PackageInfo {
            availableToPurchase = true,
            isoCurrencyCode = package.prices.Find(p => p.currency.Contains("#")).currency,
            localizedPrice = number
        };
    }

    public bool makeInGamePayment(Package package, PackagePrice price)
    {
        // Takes a negative amount, e.g. a salePrice of 50 processes -50; salePrice must have a
        // value, and the result of Process is returned.
        return SingletonComponent<InventoryManager>.Instance.Process(new ExchangeData(ExchangeType.Score, 1, -(int) price.salePrice.Value), 0);
    }

    public bool settlePayment(Package package)
    {
        List<ExchangeData> rewards;
        if (!PackageToExchange(package, out rewards)) {
            return false;
        }

        int ingameTypeStoreCart = 1610;

        return SingletonComponent<ExchangeManager>.Instance.ProcessExchangesAtomic(rewards, ingameTypeStoreCart, (int) package.id.Value);
    }

    public static bool PackageToExchange(Package package, out List<ExchangeData> rewards)
    {
        rewards = new List<ExchangeData>();

        foreach (var packageItem in package.items) {
            // A missing or non-positive amount skips the item, which later makes the counts differ
            // and fails the whole package.
            if ((packageItem.amount == null) || (packageItem.amount <= 0)) {
                continue;
            }
            
            int value = (int) packageItem.amount.Value;

            switch (packageItem.assetType) {
                case "score":
                    // Coins map to Score 3's neighbour subtype 1 and lives to subtype 3; any other
                    // code adds nothing.
                    switch (packageItem.assetCode) {
                        case "coin":
                            rewards.Add(new ExchangeData(ExchangeType.Score, 1, value));
                            break;
                        case "life":
                            rewards.Add(new ExchangeData(ExchangeType.Score, 3, value));
                            break;
                    }
                    break;
                case "booster":
                    // The asset code becomes the booster id; int.Parse throws if it is not a whole
                    // number.
                    rewards.Add(new ExchangeData(ExchangeType.Booster, int.Parse(packageItem.assetCode), value));
                    break;
            }
        }
        
        // Every item must yield one exchange: three items with one unknown asset code give two
        // rewards, so the list is cleared and false is returned.
        if (package.items.Count == rewards.Count) {
            return true;
        }
        
        rewards.Clear();
        return false;
    }
}
