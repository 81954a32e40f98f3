/*
 * Data shapes for dialogs. A dialog has an id and ordered speeches. Each speech names the side
 * that is speaking and lists its speakers, which OnAfterDeserialize indexes by side.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Dialog
{
    public string id;
    public List<Speech> speechs = new List<Speech>();
}

[System.Serializable]
public class Speech : ISerializationCallbackReceiver
{
    public int order;
    public string text;
    public Side side;
    public bool IsPhoneActive;
    public string BackgroundName;

    [JsonProperty("speakers")]
    public List<Speaker> speakersList = new List<Speaker>();

    [JsonIgnore]
    public Dictionary<Side, Speaker> speakers = new Dictionary<Side, Speaker>();

    public string GetActiveSpeaker()
    {
        // Throws KeyNotFoundException when no speaker is indexed for the speech's side.
        return speakers[side].speakerId;
    }

    #region deserialization

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        foreach (var speaker in speakersList)
        {
            // A later speaker on the same side replaces an earlier one.
            speakers[speaker.side] = speaker;
        }
    }


    #endregion
}

[System.Serializable]
public class Speaker
{
    public string speakerName;
    public string spriteName;
    public string speakerId;
    public string emotionPrefabName;
    public Side side;
}
