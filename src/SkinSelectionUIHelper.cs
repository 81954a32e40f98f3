using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Opens the skin selection panel over the "MainUI" canvas for one item or for a skin set, and
/// hands a newly tapped item to the open panel. The HUD below the top bar stays hidden while the
/// panel is open; the panel shows it again when it closes.
/// </summary>
public class SkinSelectionUIHelper : MonoBehaviour
{
    private const string prefabPath = "Prefabs/MapUI/SkinSelectionUIController";

    [Inject]
    private DiContainer container;

    [Inject(Id = "MainUI")]
    private Canvas canvas;

    private SkinSelectionUIController activeController;

    public void StartSkinSelection(MapItemSkinController skinController)
    {
        CreateController().Show(skinController, skinController.ActiveSkinIndex);
    }

    /// <summary>
    /// Switches the open panel to the given item; without an open panel nothing happens.
    /// </summary>
    public void UpdateSkinSelection(MapItemSkinController skinController)
    {
        if (activeController != null)
        {
            activeController.UpdateSkinController(skinController);
        }
    }

    public void StartSkinSetSelection(List<MapItemSkinController> skinControllerList, SkinSetData skinSetData)
    {
        CreateController().ShowSetSelection(skinControllerList, skinSetData);
    }

    private SkinSelectionUIController CreateController()
    {
        GameObject panel = Instantiate(Resources.Load<GameObject>(prefabPath), canvas.transform);
        container.InjectGameObject(panel);
        activeController = panel.GetComponent<SkinSelectionUIController>();

        if (SceneResourceHolder.Instance.Hud != null)
        {
            SceneResourceHolder.Instance.Hud.HideAllExceptTop("SkinSelectionUIController");
        }

        return activeController;
    }
}
