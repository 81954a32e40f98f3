using System.Collections.Generic;

public static class SpinPackageListExtensions
{
    /// <summary>
    /// A package picked at random, each as likely as its weight; the weights must not all be 0.
    /// </summary>
    public static SpinPackage GetWeightedRandom(this List<SpinPackage> packages)
    {
        int totalWeight = 0;
        foreach (var package in packages)
        {
            totalWeight += package.weight;
        }

        int pick = UnityEngine.Random.Range(0, totalWeight);
        foreach (var package in packages)
        {
            if (pick < package.weight)
            {
                return package;
            }
            pick -= package.weight;
        }
        return null;
    }
}
