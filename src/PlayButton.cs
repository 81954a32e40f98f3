using Zenject;

/// <summary>
/// The café's play button: opens the level enter popup for the player's level, or the lives popup
/// when the player has no life to play it with.
/// </summary>
public class PlayButton : BaseMainUIButton
{
    [Inject] private PopupManager _popupManager;
    [Inject] private MockScoreManager _mockScoreManager;
    [Inject] private LifeManager _lifeManager;

    protected override void ButtonAction()
    {
        if (!_lifeManager.HasLife())
        {
            _popupManager.Show<LivesPopup>();
            return;
        }
        _popupManager.Show<LevelEnterPopup>().Init(_mockScoreManager.GetLevel());
    }

    protected override void SetText()
    {

    }
}
