using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Main Cutscene data container , holds name of cutscene and list of command data
/// </summary>
public class CutsceneData  {
	public string name;
	public List<CutsceneCommandData> commandDataList = new List<CutsceneCommandData>();

	public override string ToString() {
		return name;
	}
}

public class CutsceneDataCollection {
	public List<CutsceneData> cutsceneList = new List<CutsceneData>();
}
