using System.Collections.Generic;
using System.Linq;
using com.calnero.core.objective;
using com.calnero.quests;
using UnityEngine;
using Zenject;

namespace com.calnero.puzzlecafe
{
    /// <summary>
    /// Puts the café's areas into the scene: each area's room view (Prefabs/Rooms/&lt;template&gt;),
    /// injected, its items given their item data, and its locators. Loading all areas also brings
    /// the items at once to the state that the finished tasks and the saved skins give them.
    /// </summary>
    public class AreaLoader
    {
        [Inject]
        private DiContainer container;

        [Inject]
        private AreaDataManager areaDataManager;

        [Inject]
        private ItemDataManager itemDataManager;

        [Inject]
        private LocatorLoader locatorLoader;

        [Inject]
        private TaskCommandController taskCommandController;

        private Dictionary<string, MapAreaComponent> mapAreaDict = new Dictionary<string, MapAreaComponent>();

        public void LoadAllAreas()
        {
            foreach (AreaData area in areaDataManager.GetAreaList())
            {
                LoadArea(area);
            }

            ExecuteTaskCommandProgress(GetFinishedTaskCommandGroups());
            SetSavedSkins();
        }

        public void LoadArea(AreaData area)
        {
            GameObject areaObject = Object.Instantiate(area.GetTemplate());
            areaObject.name = area.templateName;
            container.InjectGameObject(areaObject);

            // Before its data is set, an item's template name is the name of its object.
            foreach (MapItemVisualController visualController in areaObject.GetComponentsInChildren<MapItemVisualController>(true))
            {
                visualController.SetItemData(itemDataManager.GetItemByTemplateName(visualController.ItemTemplateName, area.id));

                // An item whose visual is inactive in the room view starts hidden. Its base is woken
                // now and marked Invisible: woken only by its first appearance, its Awake would mark
                // it Visible and the appear animation would be skipped.
                if (!visualController.gameObject.activeSelf)
                {
                    visualController.gameObject.SetActive(true);
                    if (visualController.baseVisualController != null)
                    {
                        visualController.baseVisualController.VisualState = MapItemVisualStates.Invisible;
                    }
                    visualController.gameObject.SetActive(false);
                }
            }

            locatorLoader.LoadLocators(area);
            mapAreaDict[area.templateName] = areaObject.GetComponent<MapAreaComponent>();
        }

        /// <summary>
        /// The loaded area of the template, or null.
        /// </summary>
        public MapAreaComponent GetMapArea(string templateName)
        {
            MapAreaComponent mapArea;
            mapAreaDict.TryGetValue(templateName, out mapArea);
            return mapArea;
        }

        public MapItemBase GetItem(ItemData itemData)
        {
            return GetMapArea(areaDataManager.GetAreaById(itemData.areaId).templateName).GetMapItem(itemData.templateName);
        }

        /// <summary>
        /// Runs the task command groups one after another, each command at once without animation.
        /// </summary>
        public void ExecuteTaskCommandProgress(List<string> taskCommandGroupNames)
        {
            foreach (string groupName in taskCommandGroupNames)
            {
                List<TaskCommand> commandList = taskCommandController.GetTaskCommandListOfGroup(groupName);
                TaskCommandController.SetExecuteInstantly(commandList, true);
                TaskCommandController.ExecuteCommandGroup(commandList);
            }
        }

        /// <summary>
        /// The groups of the completed tasks, quest by quest in the order of the quest data, each
        /// quest's tasks in their order.
        /// </summary>
        private List<string> GetFinishedTaskCommandGroups()
        {
            QuestManager questManager = QuestManager.Instance;
            var groupNames = new List<string>();
            foreach (Quest quest in questManager.questCollection.Quests)
            {
                ActiveQuest activeQuest = questManager.activeQuestCollection.FindActiveQuestById(quest.Id);
                foreach (TaskInfo task in quest.Tasks.OrderBy(t => t.Order))
                {
                    bool isFinished = quest.isCompleted
                        || (activeQuest != null && activeQuest.ActiveTaskList.Exists(t => t.TaskInfo == task && t.State == TaskState.Completed));
                    string groupName = task.GetParameter(ExtendedQuestManager.TaskCommandGroupParameterName);
                    if (isFinished && groupName != null)
                    {
                        groupNames.Add(groupName);
                    }
                }
            }

            return groupNames;
        }

        /// <summary>
        /// Shows the chosen skin of every item the player has skinned, in place of its base visual.
        /// </summary>
        private void SetSavedSkins()
        {
            SkinInfoManager skinInfoManager = SkinInfoManager.Instance;
            foreach (int itemId in skinInfoManager.GetSkinUnlockedItemList())
            {
                int skinIndex = skinInfoManager.GetSelectedSkin(itemId);
                if (skinIndex < 0)
                {
                    continue;
                }

                ItemData itemData = itemDataManager.GetItemById(itemId);
                SetItemVisualState command = new SetItemVisualState { executeInstantly = true }.SetData(new SetItemVisualState.Data
                {
                    itemId = itemId.ToString(),
                    areaId = itemData.areaId.ToString(),
                    visualState = MapItemVisualStates.Visible,
                    commandType = VisualCommandTypes.SetSkin,
                    parameters = new Dictionary<string, string> { { "index", skinIndex.ToString() } }
                });
                GetItem(itemData).VisualController.ExecuteVisualCommand(command, command.data.parameters);
            }
        }
    }
}
