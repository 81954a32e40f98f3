using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The level's quit button: opens the quit popup with the level's goals.
/// </summary>
[RequireComponent(typeof(Button))]
public class LevelQuitButton : MonoBehaviour
{
    [Inject] private PopupManager _popupManager;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(ShowQuitPopup);
    }

    private void ShowQuitPopup()
    {
        _popupManager.Show<LevelQuitPopup>().Init();
    }
}
