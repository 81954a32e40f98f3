using Zenject;

/// <summary>
/// The task menu of the HUD's task button: the tasks popup on its tasks tab.
/// </summary>
public static class TaskMenu
{
    public static TasksPopup Create()
    {
        var popupManager = ProjectContext.Instance.Container.Resolve<PopupManager>();
        return popupManager.Show<TasksPopup>(new TasksPopupData("TasksPopup", TasksPopup.TasksTab, null, null, null, null));
    }
}
