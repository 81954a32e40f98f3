using System;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;

/// <summary>
/// A slice of the daily wheel: its place on the wheel (Order), the rewards it gives and how likely
/// it is to come up, against the weights of the other slices.
/// </summary>
[Serializable]
public class SpinPackage
{
    public int Order;
    public List<ExchangeData> Rewards = new List<ExchangeData>();
    public int weight;
}
