using System.Collections.Generic;
using RSG;

/// <summary>
/// A controller under a MapItemVisualController: base visual, repair stages or skins.
/// </summary>
public interface IItemVisualController
{
    void InitVisuals();

    void InitInteraction();

    IPromise ExecuteCommand(SetItemVisualState command);

    List<MapLocatorGroupComponent> GetLocators();
}
