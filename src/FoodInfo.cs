/*
 * Serializable description of a food, with its display text, tips, thumbnail and order, plus
 * runtime weights that are kept out of serialization.
 */
using System;
using System.Collections.Generic;
using com.calnero.xml;

[Serializable]
public class FoodInfo
{
    public string Id;
    public string Name;
    public string Description;
    public string Title;
    public List<string> Tips;
    public SpritePath Thumbnail;
    public int Order;
    [NonSerialized] public int Weight;
    [NonSerialized] public int CumulativeWeight;


    /// <summary>
    /// Comparison for List.Sort that orders by ascending CumulativeWeight. Weights 3 and 7 give -1,
    /// so the food with 3 sorts first.
    /// </summary>
    public static int CumulativeWeightAscending(FoodInfo x, FoodInfo y)
    {
        if (x.CumulativeWeight > y.CumulativeWeight)
        {
            return 1;
        }
        if (x.CumulativeWeight == y.CumulativeWeight)
        {
            return 0;
        }
        return -1;
    }
}
