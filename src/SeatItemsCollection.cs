/*
 * Asset mapping area ids to their table and chair lists. GetTableDataOf returns the list of the
 * first matching area, or a new empty list when no area matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class SeatItemsCollection : ScriptableObject
{
	[SerializeField]
	public List<AreaTableData> TableChairs;

	public List<TableData> GetTableDataOf(int areaId)
	{
		AreaTableData areaTableData = TableChairs.Find((AreaTableData data) => data.AreaId == areaId);
		if (areaTableData == null)
		{
			return new List<TableData>();
		}
		return areaTableData.TableChairs;
	}
}
[Serializable]
public class AreaTableData
{
	public int AreaId;

	public List<TableData> TableChairs;
}
