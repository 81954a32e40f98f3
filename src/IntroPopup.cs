/*
 * Plays a short intro: it hides the HUD, slides the text across for four seconds, then closes
 * itself. The show and hide animations are skipped, and Escape is ignored.
 */
using DG.Tweening;
using FluxCore;
using UnityEngine;
using UnityEngine.UI;

public class IntroPopup : BasePopup {
	[SerializeField]
	private Text Text;

	private System.Action _onComplete;

	public void Init(System.Action onComplete)
	{
		_onComplete = onComplete;
	}

	void Start()
	{
		if (SingletonComponent<SceneResourceHolder>.Instance.Hud != null) {
			// The "IntroPopup" key here is paired with the Show call in OnClose.
			SingletonComponent<SceneResourceHolder>.Instance.Hud.Hide("IntroPopup");
		}
		// DOMoveX moves the text in world space, and the popup hides itself when the tween
		// finishes.
		Text.transform.DOMoveX(1143f, 4f).OnComplete(() => {
			PopupManager.Hide<IntroPopup>();
		});
	}

	public override void OnClose()
	{
		base.OnClose();
		if (SingletonComponent<SceneResourceHolder>.Instance.Hud != null) {
			SingletonComponent<SceneResourceHolder>.Instance.Hud.Show("IntroPopup");
		}
	}

    private void OnDestroy()
    {
      base.OnDestroy();
	  // The completion action runs when the object is destroyed, not when it closes.
	  if (_onComplete != null) {
        _onComplete();
      }
    }

    public override void PlayShowAnimation(System.Action callback = null)
    {
        // The callback runs at once, with no animation.
        if(callback != null)
        {
            callback();
        }
    }

    public override void PlayHideAnimation(System.Action callback = null)
    {
        if(callback != null)
        {
            callback();
        }
    }
    public override void OnEscapePressed()
    {
        return;
    }
}
