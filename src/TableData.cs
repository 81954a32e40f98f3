using System;
using System.Collections.Generic;

/// <summary>
/// A table item and the chair items around it, by item id; the table's dish locators serve the
/// chairs in order.
/// </summary>
[Serializable]
public class TableData
{
    public int TableItemId;

    public List<int> ChairItemIds = new List<int>();
}
