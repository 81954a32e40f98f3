/*
 * Plays a mask-size transition in one of two modes. Initialize must be called first to set the
 * mode and durations; StartSequence then returns a promise for that mode. Hide shrinks the mask
 * from its maximum size to zero, hides this object and shows a localized text tween, resolving
 * when the text tween ends. Reveal grows the mask from zero to maximum, resolves, and destroys the
 * toDestroy object.
 */
using DG.Tweening;
using FluxCore;
using RSG;
using UnityEngine;

public class SomeTimeLaterTransEffect : MonoBehaviour {
	public enum Mode { Hide, Reveal}
	public Transform mask;
	public Transform testFocusObject;
	public Transform textTweenContainer;
	public GameObject toDestroy;
	
	private Transform focusObject;
	private Mode mode;
	
	private float transitionDuration;
	private float textTweenDuration;
	/// <summary>
	/// Side length of the mask's RectTransform when fully open; both sequences tween the size
	/// between this value and zero.
	/// </summary>
	private const float maskMaxSize = 7500;

	public void Initialize(Transform focus, Mode mode, float transitionDuration, float textTweenDuration) {
		 
		focusObject = focus;
		this.mode = mode;
		this.transitionDuration = transitionDuration;
		this.textTweenDuration = textTweenDuration;
		
	}

	public IPromise StartSequence() {
		if (mode == Mode.Hide) {
			return StartHideSequence();
		} else if (mode == Mode.Reveal)
		{
			return StartRevealSequence();
		}
		// Reached only if mode holds a value outside the enum; the promise resolves at once.
		return Promise.Resolved();
	}
	
	void Start () {
	}
	
	
	private IPromise StartHideSequence() {
		Promise promise = new Promise();
		
		
		
		// The size is reset before tweening, so the hide always starts fully open, whatever size
		// an earlier sequence left.
		mask.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maskMaxSize, maskMaxSize);
		mask.transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(0, 0), transitionDuration)
			.SetEase(Ease.InCubic).OnComplete(() => {
				gameObject.SetActive(false);
				textTweenContainer.gameObject.SetActive(true);
				
				GameObject go = Instantiate(Resources.Load("Prefabs/Tween/SomeTimeLaterTween")) as GameObject;
				go.transform.SetParent(textTweenContainer);
				go.transform.localScale = new Vector3(1, 1, 1);
				go.transform.localPosition = Vector3.zero;

				TextFadeInOutTweenComponent tween = go.GetComponent<TextFadeInOutTweenComponent>();
				tween.SetTween(SingletonComponent<com.calnero.localization.LocalizationManager>.Instance.GetLocalizedString("ui.tween.sometimelater"),textTweenDuration, () => {
					// Resolving first means handlers attached with Then run before this object is
					// reactivated and the text container is hidden again.
					promise.Resolve();   
					gameObject.SetActive(true);
					textTweenContainer.gameObject.SetActive(false);
				});				
			});
		
		return promise;
	}

	private IPromise StartRevealSequence() {
		Promise promise = new Promise();
		mask.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
		mask.transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(maskMaxSize, maskMaxSize), transitionDuration)
			.SetEase(Ease.InCubic).OnComplete(() => {
				promise.Resolve();
				// The promise resolves before toDestroy is handed to Destroy.
				Destroy(toDestroy);
			});
		
		return promise;
	}

	
	[ContextMenu("TestHide")]
	void TestHide() {
		Initialize(testFocusObject, Mode.Hide, 1.5f, 1.5f);
		StartSequence();
	}
	[ContextMenu("TestReveal")]
	void TestReveal() {
		Initialize(testFocusObject, Mode.Reveal, 1.5f, 1.5f);
		StartSequence();
	}

	

	void ResizeSpriteToScreen( GameObject theSprite, Camera theCamera, int fitToScreenWidth, int fitToScreenHeight ) {
		var sprite = theSprite.GetComponent<SpriteRenderer>();
		theSprite.transform.localScale = new Vector3(1, 1, 1);
	  
		var width = sprite.sprite.bounds.size.x;
		var height = sprite.sprite.bounds.size.y;
	  
		// The visible world height is twice the orthographic size, and the width follows the
		// screen aspect. For example, size 5 on a 1920x1080 screen gives 10 by about 17.8 units,
		// so a sprite 2 units wide with fitToScreenWidth 1 gets an x scale of about 8.9.
		var worldScreenHeight = theCamera.orthographicSize * 2.0f;
		var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
	  
		// Resize relative to the camera width as our first priority.
		if( fitToScreenWidth != 0 ) {
			var rescaleToFitWidth = new Vector2( worldScreenWidth / width / fitToScreenWidth, theSprite.transform.localScale.y );
			theSprite.transform.localScale = rescaleToFitWidth;
		}
	  
		// After the camera calculations do a height check if we need to carry out a height percentage adjustment
		if( fitToScreenHeight != 0 ) {
			var rescaleToFitHeight = new Vector2( theSprite.transform.localScale.x, worldScreenHeight / height / fitToScreenHeight );
			theSprite.transform.localScale = rescaleToFitHeight;
		}
	}
}
