using System;
using com.calnero.utils;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class PrefabLoaderTesterComponent : MonoBehaviour
{
    public Button rawButton;
    public Button processedButton;

    public Button insRawButton;
    public Button insProcessedButton;

    UnityEngine.Object raw;
    UnityEngine.Object processed;

    void Start()
    {
        rawButton.onClick.AddListener(OnRawClicked);
        processedButton.onClick.AddListener(OnProcessedClicked);
        insRawButton.onClick.AddListener(OnInsRawClicked);
        insProcessedButton.onClick.AddListener(OnInsProcessedClicked);
    }

    void OnInsProcessedClicked()
    {
        GameObject instance = Instantiate(processed) as GameObject;
        Debug.Log("*** OnInsProcessedClicked : " + TimerHelper.GetElapsedTime("OnInsProcessedClicked"));
    }

    void OnInsRawClicked()
    {
        GameObject instance = Instantiate(raw) as GameObject;
        Debug.Log("*** OnInsRawClicked : " + TimerHelper.GetElapsedTime("OnInsRawClicked"));
    }

    void OnProcessedClicked()
    {
        processed = Resources.Load("Prefabs/Rooms/Room_1_versions_processed");
        Debug.Log("*** OnProcessedClicked : " + TimerHelper.GetElapsedTime("OnProcessedClicked"));
    }

    void OnRawClicked()
    {
        raw = Resources.Load("Prefabs/Rooms/Room_1_versions_1");
        Debug.Log("*** OnRawClicked : " + TimerHelper.GetElapsedTime("OnRawClicked"));
    }

}
