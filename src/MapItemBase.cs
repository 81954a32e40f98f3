/*
 * Caches the MapItemVisualController found on or under this object, including inactive ones, and
 * hands it out through VisualController, searching again whenever the cached value is still null.
 */
using UnityEngine;

public class MapItemBase : MonoBehaviour
{
    private MapItemVisualController visualController;

    public MapItemVisualController VisualController
    {
        get
        {
            if(visualController == null)
            {
                //visualController is null while initializing of map items
                visualController = gameObject.GetComponentInChildren<MapItemVisualController>(true);
            }

            return visualController;
        }
    }

    private void Awake()
    {
        visualController = gameObject.GetComponentInChildren<MapItemVisualController>(true);
    }
}
