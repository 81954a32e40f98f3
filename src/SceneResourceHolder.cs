/*
 * A scene-wide singleton that looks up objects in the active scene. It caches the main camera and
 * item root, searches by name across active objects, MapItemBase components or root objects, and
 * destroys objects by name.
 */
using FluxCore;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneResourceHolder : SingletonComponent<SceneResourceHolder>
{
    public HudController Hud;
    private Camera _camera;
    private Transform _itemRoot;
    public Transform ItemRoot
    {
        get
        {
            // Found once and cached. GameObject.Find only sees active objects, and .transform
            // throws if none matches.
            if (_itemRoot == null)
            {
                _itemRoot = GameObject.Find("Room_1_processed").transform;
            }
            return _itemRoot;
        }
    }

    public Camera GetMainCamera()
    {
        if (_camera == null)
        {
            // Cached after the first lookup of the camera tagged MainCamera.
            _camera = Camera.main;
        }

        return _camera;
    }

    public GameObject GetGameObjectOnScene(string name)
    {
        return GameObject.Find(name);
    }

    public GameObject GetItemObjectOnScene(string name)
    {
        // Returns the first MapItemBase whose object has this name, or null if none does.
        MapItemBase[] allItems = FindObjectsOfType<MapItemBase>();

        foreach (var item in allItems)
        {
            if (item.name == name)
                return item.gameObject;
        }

        return null;
    }

    public GameObject GetGameObjectOnRoot(string name)
    {
        GameObject[] allRoots = SceneManager.GetActiveScene().GetRootGameObjects();

        foreach (var item in allRoots)
        {
            if (item.name == name)
                return item;
        }

        return null;
    }

    public bool DestroyGameObject(string name)
    {
        // Returns true if an object was found. Unity carries out the destruction at the end of the
        // frame.
        GameObject sceneObject = GetGameObjectOnScene(name);

        if (sceneObject != null)
        {
            Destroy(sceneObject);

            return true;
        }
        else
            return false;
    }
}
