/*
 * Loads the episode collection from JSON at a fixed Resources path on the first Init call and
 * answers lookups from it. Init must run before the getters; otherwise they dereference a null
 * collection.
 */
using System.Collections.Generic;
using System.Linq;

public class EpisodeDataManager
{
    public EpisodeDataCollection episodeDataCollection;
    bool isInitialized = false;
    string path = "AssetLoader/Collections/Episodes";

    public EpisodeDataManager() { }

    public void Init()
    {
        if (isInitialized)
            return;
        LoadEpisodeDataCollection();
        isInitialized = true;
    }

    public EpisodeData GetEpisodeById(int episodeId)
    {
        return episodeDataCollection.GetEpisodeById(episodeId);
    }

    public List<EpisodeData> GetEpisodeList()
    {
        // Returns a new list ordered by id and leaves the stored list unchanged.
        return episodeDataCollection.episodeList.OrderBy(a => a.id).ToList();
    }

	private void LoadEpisodeDataCollection()
	{
		episodeDataCollection = JsonSupport.LoadFromResources<EpisodeDataCollection>(path);
	}
}
