/*
 * A marker point whose optional TextMesh label and mesh are hidden in Awake and toggled together
 * by Show and Hide.
 */
using UnityEngine;

public class MapLocator : MonoBehaviour
{
    public TextMesh label;
    public MeshRenderer meshRenderer;

    private void Awake()
    {
        label = GetComponentInChildren<TextMesh>();
        meshRenderer = GetComponentInChildren<MeshRenderer>();

        if (label != null)
        {
            label.gameObject.SetActive(false);

            // The label shows the GameObject's name and draws in the LocatorTexts sorting layer;
            // both lookups above skip inactive children and return null when none exist.
            label.text = gameObject.name;
            label.GetComponent<MeshRenderer>().sortingLayerName = "LocatorTexts";
        }

        if (meshRenderer != null)
        {
            meshRenderer.enabled = false;
        }
    }

    public void Show()
    {
        if (label != null)
        {
            label.gameObject.SetActive(true);
        }
        if (meshRenderer != null)
        {
            meshRenderer.enabled = true;
        }
    }

    public void Hide()
    {
        if (label != null)
        {
            label.gameObject.SetActive(false);
        }
        if (meshRenderer != null)
        {
            meshRenderer.enabled = false;
        }
    }
}
