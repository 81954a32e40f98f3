using System.Collections.Generic;
using com.calnero.core.objective;
using com.calnero.quests;

/// <summary>
/// The quests flux data, kept under "Quest": the quests accepted and completed, the state of each
/// active quest and the state of their tasks, by id.
/// </summary>
public class FluxQuestData : SerializableData
{
    public List<int> acceptedQuests = new List<int>();
    public List<int> completedQuests = new List<int>();
    public Dictionary<int, QuestStateType> activeQuests = new Dictionary<int, QuestStateType>();
    public Dictionary<int, TaskState> taskStates = new Dictionary<int, TaskState>();
}
