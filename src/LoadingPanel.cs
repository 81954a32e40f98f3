/*
 * Shows a loading spinner as one shared instance. The first Show instantiates the prefab from
 * Resources under the canvas found by name, and later Show and Hide calls only toggle it active.
 * Each activation runs OnEnable, which starts a coroutine that resets the image's rotation and
 * turns it clockwise in fixed steps. Deactivating the object stops the coroutine, and the next
 * Show starts a fresh one.
 */
using System.Collections;
using UnityEngine;

public class LoadingPanel : MonoBehaviour
{
    private static GameObject Instance;
    const string prefabPath = "Prefabs/MainUI/LoadingPanel";

    public const string DefaultCanvasName = "MainCanvas";
    private static Transform _defaultCanvas;
    /// <summary>
    /// The canvas lookup by name runs once and is cached in a static field for later calls.
    /// </summary>
    private static Transform DefaultCanvas
    {
        get
        {
            if (_defaultCanvas == null)
            {
                _defaultCanvas = GameObject.Find(DefaultCanvasName).transform;
            }
            return _defaultCanvas;
        }
    }

    public static void Show()
    {
        if (Instance == null)
            Instance = Instantiate(Resources.Load<GameObject>(prefabPath), DefaultCanvas);
        Instance.SetActive(true);
    }

    public static void Hide()
    {
        if (Instance != null)
            Instance.SetActive(false);
    }

    [SerializeField] protected float TurnPerSecond;
    [SerializeField] protected int Step;
    [SerializeField] protected Transform LoaderImage;

    void OnEnable()
    {
        StartCoroutine(TurnImage());
    }

    IEnumerator TurnImage()
    {
        // With Step 12 each tick turns 30 degrees, and with TurnPerSecond 12 a tick comes every
        // 1/12 second, so the image makes one full turn per second.
        var angleStep = 360f / Step;
        var eulerAngle = Vector3.zero;
        LoaderImage.localEulerAngles = eulerAngle;

        var waitStep = new WaitForSeconds(1f / TurnPerSecond);

        while (true)
        {
            eulerAngle.z -= angleStep;
            LoaderImage.localEulerAngles = eulerAngle;
            yield return waitStep;
        }
    }
}
