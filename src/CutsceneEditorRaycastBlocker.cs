/*
 * Each frame, disables the isometric camera while the pointer is over a UI element, so UI clicks
 * and drags don't move the camera.
 */
using com.calnero.puzzlecafe;
using UnityEngine;
using UnityEngine.UI;

public class CutsceneEditorRaycastBlocker : MonoBehaviour
{
    [SerializeField]
    IsometricCamera IsometricCamera;

    void Update()
    {
        IsometricCamera.enabled = !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
    }
}
