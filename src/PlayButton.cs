using Zenject;

/// <summary>
/// The café's play button: opens the level enter popup for the player's level.
/// </summary>
public class PlayButton : BaseMainUIButton
{
    [Inject] private PopupManager _popupManager;
    [Inject] private MockScoreManager _mockScoreManager;

    protected override void ButtonAction()
    {
        _popupManager.Show<LevelEnterPopup>().Init(_mockScoreManager.GetLevel());
    }

    protected override void SetText()
    {

    }
}
