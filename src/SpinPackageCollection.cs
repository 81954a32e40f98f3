using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The packages of the daily wheel, read from the "SpinPackages" collection.
/// </summary>
public class SpinPackageCollection : ScriptableObject
{
    public List<SpinPackage> Packages = new List<SpinPackage>();
}
