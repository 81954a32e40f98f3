using DG.Tweening;
using UnityEngine;

/// <summary>
/// The player's view of the café: an orthographic camera looking down at the ground (y = 0) from
/// the isometric angle. Dragging pans it and the zoom stays within limits. The point it looks at
/// stays within the hard bounds while dragging and goes back within the soft bounds on release.
/// Disabling the component stops the player's control.
/// </summary>
[RequireComponent(typeof(Camera))]
public class IsometricCamera : MonoBehaviour
{
    private const float Distance = 50f;
    private const float SoftBoundReturnTime = 0.3f;

    private static readonly Quaternion ViewRotation = Quaternion.Euler(30f, 45f, 0f);

    public Vector2 ZoomLimit = new Vector2(2f, 12f);
    public Vector2 ZoomSoftLimit = new Vector2(3f, 10f);

    public Vector3 WorldLowerBound = Vector3.one * -100;
    public Vector3 WorldUpperBound = Vector3.one * 100;
    public Vector3 WorldSoftLowerBound = Vector3.one * -100;
    public Vector3 WorldSoftUpperBound = Vector3.one * 100;

    private Camera _camera;
    private bool _isDragging;

    public Camera Camera
    {
        get
        {
            if (_camera == null)
            {
                _camera = GetComponent<Camera>();
            }
            return _camera;
        }
    }

    /// <summary>
    /// The point on the ground seen through the given point along the view direction.
    /// </summary>
    public static Vector3 WorldToIsometricPoint(Vector3 worldPoint)
    {
        Vector3 forward = ViewRotation * Vector3.forward;
        return worldPoint - forward * (worldPoint.y / forward.y);
    }

    /// <summary>
    /// Where the camera stands to have the ground point under the given point in the middle of the
    /// screen.
    /// </summary>
    public static Vector3 GetCameraPosition(Vector3 target)
    {
        return WorldToIsometricPoint(target) - ViewRotation * Vector3.forward * Distance;
    }

    /// <summary>
    /// The ground point in the middle of the screen.
    /// </summary>
    public Vector3 FocusPoint
    {
        get { return WorldToIsometricPoint(transform.position); }
    }

    private void Awake()
    {
        transform.rotation = ViewRotation;
    }

    private void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            _isDragging = !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId);
        }
        else if (touch.phase == TouchPhase.Moved && _isDragging)
        {
            Vector3 from = WorldToIsometricPoint(Camera.ScreenToWorldPoint(touch.position - touch.deltaPosition));
            Vector3 to = WorldToIsometricPoint(Camera.ScreenToWorldPoint(touch.position));
            Vector3 focus = Clamp(FocusPoint + from - to, WorldLowerBound, WorldUpperBound);
            transform.position = GetCameraPosition(focus);
        }
        else if (touch.phase == TouchPhase.Ended && _isDragging)
        {
            _isDragging = false;
            transform.DOMove(GetCameraPosition(Clamp(FocusPoint, WorldSoftLowerBound, WorldSoftUpperBound)), SoftBoundReturnTime);
        }
    }

    /// <summary>
    /// Bounds are on the screen's axes: x across (H = (x + z) / 2), z up the screen (V = (z - x) / 2).
    /// </summary>
    private static Vector3 Clamp(Vector3 point, Vector3 lower, Vector3 upper)
    {
        float h = Mathf.Clamp((point.x + point.z) / 2, lower.x, upper.x);
        float v = Mathf.Clamp((point.z - point.x) / 2, lower.z, upper.z);
        return new Vector3(h - v, 0f, h + v);
    }
}
