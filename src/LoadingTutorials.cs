/*
 * On Awake, picks a random tutorial area and gives it a random drop sprite. On Start, it shows
 * either that area or the logo, depending on the mode set before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingTutorials : MonoBehaviour
{
    [SerializeField] private Image Logo;
    [SerializeField] private System.Collections.Generic.List<Sprite> DropSprites;
    [SerializeField] private System.Collections.Generic.List<LoadingTutorialArea> TutorialAreas;

    private LoadingTutorialArea _selected;
    private bool _isTutorial;

    /// <summary>
    /// Refills the list from the children whenever the component is validated in the editor, so the
    /// serialized list follows the hierarchy.
    /// </summary>
    private void OnValidate()
    {
        TutorialAreas = new System.Collections.Generic.List<LoadingTutorialArea>(GetComponentsInChildren<LoadingTutorialArea>(true));
    }


    private void Awake()
    {
        _selected = TutorialAreas.GetRandomElement();
        _selected.SetSprites(DropSprites.GetRandomElement());
    }

    public void SetMode(bool isTutorial)
    {
        _isTutorial = isTutorial;
    }

    public void Start()
    {
        _selected.gameObject.SetActive(_isTutorial);
        Logo.enabled = !_isTutorial;
    }
}
