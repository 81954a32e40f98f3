/*
 * Debug panel for tuning an IsometricCamera while the game runs. Start caches the camera and the
 * four screen corners, binds six buttons that set the world bounds from the current view or reset
 * them to ±100, and binds four sliders that write the soft and hard zoom limits straight into the
 * camera. Update then redraws the H/V position under each corner and the orthographic size every
 * frame.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using com.calnero.puzzlecafe;

public class CameraSettingsPopup : BasePopup
{
	private IsometricCamera _isometricCamera;

	[SerializeField]
	private Text TopLeft;
	[SerializeField]
	private Text TopRight;
	[SerializeField]
	private Text BottomLeft;
	[SerializeField]
	private Text BottomRight;
	[SerializeField]
	private Text CurrentZoom;

	[SerializeField]
	private Button SoftMin;
	[SerializeField]
	private Button SoftMax;
	[SerializeField]
	private Button HardMin;
	[SerializeField]
	private Button HardMax;
	[SerializeField]
	private Button ResetMin;
	[SerializeField]
	private Button ResetMax;
	[SerializeField]
	private Button CloseButton;

	[SerializeField]
	private LabeledSlider SZoomMin;
	[SerializeField]
	private LabeledSlider SZoomMax;
	[SerializeField]
	private LabeledSlider HZoomMin;
	[SerializeField]
	private LabeledSlider HZoomMax;

	private Vector3 _topLeftPoint;
	private Vector3 _topRightPoint;
	private Vector3 _bottomLeftPoint;
	private Vector3 _bottomRightPoint;

	void Start()
	{
		_isometricCamera = SceneResourceHolder.Instance.GetMainCamera().GetComponent<IsometricCamera>();

		// Corners are in pixels with the origin at bottom-left, and they are captured once, so a
		// later screen resize is not reflected.
		_topLeftPoint = new Vector3(0, Screen.height, 0);
		_topRightPoint = new Vector3(Screen.width, Screen.height, 0);
		_bottomLeftPoint = new Vector3(0, 0, 0);
		_bottomRightPoint = new Vector3(Screen.width, 0, 0);

		SoftMin.onClick.AddListener(SetSoftMin);
		SoftMax.onClick.AddListener(SetSoftMax);
		HardMin.onClick.AddListener(SetHardMin);
		HardMax.onClick.AddListener(SetHardMax);
		ResetMin.onClick.AddListener(SetResetMin);
		ResetMax.onClick.AddListener(SetResetMax);

		// Sliders get the current limits before the listeners below are attached, so this setup
		// does not write back into the camera.
		SZoomMin.Slider.value = _isometricCamera.ZoomSoftLimit.x;
		SZoomMax.Slider.value = _isometricCamera.ZoomSoftLimit.y;
		HZoomMin.Slider.value = _isometricCamera.ZoomLimit.x;
		HZoomMax.Slider.value = _isometricCamera.ZoomLimit.y;

		// For each limit pair, x is the minimum and y the maximum.
		SZoomMin.AddListener((v) => { _isometricCamera.ZoomSoftLimit.x = v; });
		SZoomMax.AddListener((v) => { _isometricCamera.ZoomSoftLimit.y = v; });
		HZoomMin.AddListener((v) => { _isometricCamera.ZoomLimit.x = v; });
		HZoomMax.AddListener((v) => { _isometricCamera.ZoomLimit.y = v; });
		CloseButton.onClick.AddListener(
			delegate {
				PopupManager.Hide<CameraSettingsPopup>();
			}
		);
	}

	void Update()
	{
		TopLeft.text = CameraPointText(CameraPoint(_topLeftPoint));
		TopRight.text = CameraPointText(CameraPoint(_topRightPoint));
		BottomLeft.text = CameraPointText(CameraPoint(_bottomLeftPoint));
		BottomRight.text = CameraPointText(CameraPoint(_bottomRightPoint));
		CurrentZoom.text = "Zoom:" + _isometricCamera.Camera.orthographicSize;
	}

	void SetSoftMin()
	{
		// The bottom-left corner gives the lower bound and the top-right corner the upper one, so
		// the bounds become the currently visible area.
		_isometricCamera.WorldSoftLowerBound = CameraPoint(_bottomLeftPoint);
	}
	void SetSoftMax()
	{
		_isometricCamera.WorldSoftUpperBound = CameraPoint(_topRightPoint);
	}

	void SetHardMin()
	{
		_isometricCamera.WorldLowerBound = CameraPoint(_bottomLeftPoint);
	}
	void SetHardMax()
	{
		_isometricCamera.WorldUpperBound = CameraPoint(_topRightPoint);
	}

	void SetResetMax()
	{
		// Reset sets both upper bounds to 100 on every axis, and SetResetMin mirrors this with
		// -100.
		_isometricCamera.WorldUpperBound = Vector3.one * 100;
		_isometricCamera.WorldSoftUpperBound = Vector3.one * 100;
	}
	void SetResetMin()
	{
		_isometricCamera.WorldLowerBound = Vector3.one * -100;
		_isometricCamera.WorldSoftLowerBound = Vector3.one * -100;
	}



	/// <summary>
	/// Converts a screen point to an isometric point, then rotates it onto the H/V axes. For
	/// example, an isometric point (2, 0, 4) gives H = (2+4)/2 = 3 and V = (4-2)/2 = 1; y is always 0.
	/// </summary>
	private Vector3 CameraPoint(Vector3 point)
	{
		var isometricPoint = IsometricCamera.WorldToIsometricPoint(_isometricCamera.Camera.ScreenToWorldPoint(point));
		return new Vector3(isometricPoint.x + isometricPoint.z, 0, isometricPoint.z - isometricPoint.x) / 2;
	}



	private string CameraPointText(Vector3 point)
	{
		// Only x and z are shown, as H and V, since y from CameraPoint is always 0.
		return string.Format("H: {0}\nV: {1}", point.x, point.z);
	}

}
