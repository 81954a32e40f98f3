/*
 * One entry in the cheat list. It shows a cheat's name and, when pressed, hands that cheat to the
 * shared CheatView.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatButtonItem : MonoBehaviour
{
	[SerializeField] private Text Label;

	[SerializeField] private Button Button;

	private com.calnero.managers.cheatManager.BaseCheat _cheatInstance;
	private CheatView _cheatViewer;

	public void SetCheat(com.calnero.managers.cheatManager.BaseCheat cheatInstance, CheatView cheatViewer)
	{
		this._cheatInstance = cheatInstance;
		this._cheatViewer = cheatViewer;
		Label.text = cheatInstance.GetCheatName();
		// Clearing the listeners first stops repeated SetCheat calls from stacking handlers that
		// would also open earlier cheats.
		Button.onClick.RemoveAllListeners();
		Button.onClick.AddListener(OnCheatSelected);
	}

	private void OnCheatSelected()
	{
		Debug.Log("active cheat changed " + Label.text);
		_cheatViewer.SetCheat(_cheatInstance);
	}
}
