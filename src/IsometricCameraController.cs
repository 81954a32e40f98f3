using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves the main camera for the game: to a point, to a zoom, or after a moving target. While the
/// game moves it the player's control stays off until SetUserInteraction gives it back.
/// </summary>
[RequireComponent(typeof(IsometricCamera))]
public class IsometricCameraController : MonoBehaviour
{
    private IsometricCamera _isometricCamera;
    private Transform _followTarget;

    private void Awake()
    {
        _isometricCamera = GetComponent<IsometricCamera>();
    }

    /// <summary>
    /// Brings the target's ground point to the middle of the screen over the duration.
    /// </summary>
    public Tweener MoveTo(Vector3 target, float duration)
    {
        SetUserInteraction(false);
        transform.DOKill();
        return transform.DOMove(IsometricCamera.GetCameraPosition(target), duration);
    }

    /// <summary>
    /// Changes the zoom (orthographic size) over the duration, within the camera's hard limits.
    /// </summary>
    public Tweener ZoomTo(float zoom, float duration)
    {
        return _isometricCamera.Camera.DOOrthoSize(Mathf.Clamp(zoom, _isometricCamera.ZoomLimit.x, _isometricCamera.ZoomLimit.y), duration);
    }

    public void StartFallowMode(Transform target)
    {
        SetUserInteraction(false);
        transform.DOKill();
        _followTarget = target;
    }

    public void StoptFallowMode()
    {
        _followTarget = null;
    }

    public void SetUserInteraction(bool isEnabled)
    {
        _isometricCamera.enabled = isEnabled;
    }

    private void LateUpdate()
    {
        if (_followTarget != null)
        {
            transform.position = IsometricCamera.GetCameraPosition(_followTarget.position);
        }
    }
}
