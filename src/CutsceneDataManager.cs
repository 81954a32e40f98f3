using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class CutsceneDataManager {
	public const string playerPrefUserName = "CSEDataUserName";
	public CutsceneDataCollection cutsceneDataCollection;
	private string path = "CutsceneInfo";
	
	/// <summary>
	/// Stays empty until SetUser stores a name; IsUserSet treats empty as unset.
	/// </summary>
	private string dataUserName = string.Empty; //Default data user name is empty
	
	public void Init() {
		//Try load data user name
		dataUserName = PlayerPrefs.GetString(playerPrefUserName);
		
		LoadCutsceneDataCollection();
	}

	/// <summary>
	/// Clear empties the old list before it is replaced. Any other holder of that old list
	/// reference sees it emptied.
	/// </summary>
	public void ForceUpdateDataCollection(List<CutsceneData> cutsceneList) {
		cutsceneDataCollection.cutsceneList.Clear();
		cutsceneDataCollection.cutsceneList = cutsceneList;
	}

	/// <summary>
	/// Add new cutscenedata to collection
	/// </summary>
	/// <param name="cutsceneData"></param>
	public void AddUpdateCutsceneData(CutsceneData cutsceneData) {
		// Upsert keyed by name: an existing entry keeps its position and is replaced, otherwise
		// the new one is appended.
		CutsceneData existing = cutsceneDataCollection.cutsceneList.FirstOrDefault(data => data.name == cutsceneData.name);
		if (existing!=null) {
			int index = cutsceneDataCollection.cutsceneList.IndexOf(existing);
			cutsceneDataCollection.cutsceneList[index] = cutsceneData;
		}
		else {
			cutsceneDataCollection.cutsceneList.Add(cutsceneData);
		}
		
	}

	/// <summary>
	/// Removes cutscene from cutscene collection
	/// </summary>
	/// <param name="cutsceneData"></param>
	public void DeleteCutsceneData(CutsceneData cutsceneData) {
		CutsceneData existing = cutsceneDataCollection.cutsceneList.FirstOrDefault(data => data.name == cutsceneData.name);
		if (existing != null) {
			cutsceneDataCollection.cutsceneList.Remove(existing);
		}
	}

	/// <summary>
	/// Returns CutsceneData with matching name or null if not found
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public CutsceneData GetCutsceneDataByName(string name) {
		return cutsceneDataCollection.cutsceneList.FirstOrDefault(data => data.name == name);
	}

	/// <summary>
	/// Checks whether cutscene with given name exists on collection or not
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	public bool HasCutscene(string name) {
		CutsceneData existing = cutsceneDataCollection.cutsceneList.FirstOrDefault(data => data.name == name);
		if (existing != null) {
			return true;
		}
		
		return false;
	}

	private void LoadCutsceneDataCollection() {
		cutsceneDataCollection = JsonSupport.LoadFromResources<CutsceneDataCollection>(
			"AssetLoader/Collections/" + path);
	}

	/// <summary>
	/// Discards unsaved in-memory edits by reloading the same resource that Init loads.
	/// </summary>
	public void RefreshCutsceneDataFromAssets() {
		cutsceneDataCollection = JsonSupport.LoadFromResources<CutsceneDataCollection>(
			"AssetLoader/Collections/" + path);
	}

	/// <summary>
	/// Saves under the bare path, while loading prefixes "AssetLoader/Collections/".
	/// </summary>
	public void Save() {
		JsonSupport.Save(path, cutsceneDataCollection);
	}

	public void SetUser(string userName) {
		dataUserName = userName;
		PlayerPrefs.SetString(playerPrefUserName, userName);
	}

	public string GetUser() {
		return dataUserName;
	}
	public bool IsUserSet() {
		if (string.IsNullOrEmpty(dataUserName)) {
			return false;
		}
		return true;
	}
}
