using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset that holds customer group definitions.
/// </summary>
public class CustomerGroupCollection : ScriptableObject
{
    /// <summary>
    /// Data collection of every customer group.
    /// </summary>
    public List<CustomerGroup> CustomerGroups;

}
