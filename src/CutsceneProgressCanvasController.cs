/*
 * Plays a cutscene by the name typed into a text field through the injected cutscene manager. It
 * also shows a cutscene index label; Start and reset set that label to -1.
 */
using UnityEngine;
using UnityEngine.UI;

using Zenject;
using FluxCore;

public class CutsceneProgressCanvasController : MonoBehaviour {
	[Inject] private CutsceneManager cutsceneManager;

	public Text CurrentCommandIndex;
	public Text JumpCommandIndex;
	public Button NextCommand;
	public Button ResetButton;

	int currentCutsceneIndex = -1;
	bool isEnabled = true;

	void Start () {
		SetCommandText(currentCutsceneIndex);
	}

	void SetCommandText(int index) {
		CurrentCommandIndex.text = "Cutscene : " + index;
	}
	 
	public void OnClickNextCommand() {
	}
	 
	public void OnClickReset() {
		ResetCanvas();
	}

	public void OnClickPlayCutscene() {
		// An empty name is ignored; a name with no stored cutscene gives an already resolved
		// promise without playing anything.
		if (string.IsNullOrEmpty(JumpCommandIndex.text) == false)
		{
			cutsceneManager.PlayCutsceneByName(JumpCommandIndex.text).Then(() =>{
			});
		}
			
	}
	 
	void ResetCanvas() {
		currentCutsceneIndex = -1;
		SetCommandText(currentCutsceneIndex);
	}
}
