/*
 * Asset that holds the episode list. GetEpisodeById returns the first entry with a matching id, or
 * null when none matches, and the serialization callbacks do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EpisodeDataCollection : ScriptableObject, ISerializationCallbackReceiver
{
	public List<EpisodeData> episodeList = new List<EpisodeData>();

	public EpisodeData GetEpisodeById(int id)
	{
		return episodeList.FirstOrDefault(episode => episode.id == id);
	}

	#region ISerializationCallbackReceiver Impl
	public void OnAfterDeserialize()
	{
		
	}

	public void OnBeforeSerialize()
	{

	}
	#endregion
}
