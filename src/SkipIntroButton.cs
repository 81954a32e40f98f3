/*
 * Holds a skip button that it hides as soon as the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class SkipIntroButton : MonoBehaviour
{
    [Inject] private LoadingManager loadingManager;
    [SerializeField] private Button Button;
    [SerializeField] private Image Image;

    private void Start()
    {
        Button.gameObject.SetActive(false);
    }
}
