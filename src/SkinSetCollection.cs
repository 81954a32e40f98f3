/*
 * Holds the skin set definitions; GetSkinSet returns the first set with a matching id, or null
 * when none matches.
 */
using System.Collections.Generic;
using FluxCore.Util;
using UnityEngine;

public class SkinSetCollection : ScriptableObject, ISerializationCallbackReceiver
{
	public List<SkinSetData> skinSets = new List<SkinSetData>();

	public SkinSetData GetSkinSet(int skinSetId)
	{
		return skinSets.Find(s => s.id == skinSetId);
	}

	public void OnAfterDeserialize()
	{
	}

	public void OnBeforeSerialize()
	{
	}
}
