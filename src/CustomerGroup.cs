using System;
using System.Collections.Generic;

/// <summary>
/// Customers who come in together and sit at one table.
/// </summary>
[Serializable]
public class CustomerGroup
{
    /// <summary>
    /// Prefab names under Resources/Characters, one a customer.
    /// </summary>
    public List<string> Customers = new List<string>();
}
