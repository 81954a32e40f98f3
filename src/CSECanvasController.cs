using UnityEngine;

/// <summary>
/// Holds a reference to the canvas view; it has no behaviour of its own.
/// </summary>
public class CSECanvasController : MonoBehaviour
{
    public CSECanvasView view;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
