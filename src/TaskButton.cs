/*
 * Main UI button that creates the task menu and sets no text.
 */
using UnityEngine;

public class TaskButton : BaseMainUIButton
{
    protected override void ButtonAction()
    {
        TaskMenu.Create();
    }

    protected override void SetText()
    {

    }
}
