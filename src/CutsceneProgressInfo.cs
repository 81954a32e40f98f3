/*
 * Records ids of completed cutscenes in a list; adding an id already present does nothing, so each
 * id appears at most once.
 */
using System.Collections.Generic;
using UnityEngine;

public class CutsceneProgressInfo  {
	public List<int> completedCutsceneList = new List<int>();

	public void AddCompletedCutscene(int cutsceneId) {
		if (completedCutsceneList.Contains(cutsceneId)) {
			return;
		}

		completedCutsceneList.Add(cutsceneId);
	}

	public bool IsCutsceneCompleted(int cutsceneId) {
		return completedCutsceneList.Contains(cutsceneId);
	}
}
