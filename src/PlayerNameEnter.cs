/*
 * Opens the player-name entry popup and ends the step the first time NameEnterSignal fires. The
 * handler unsubscribes itself before completing, and the entered name is not used here.
 */
using FluxCore.DataGenerator;
using UnityEngine;
using Zenject;

public class PlayerNameEnter : CutsceneCommand
{
    [Inject]
    NameEnterSignal nameEnterSignal;

    [Inject]
    PopupManager popupManager;
    public string skinSetId;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();

        popupManager.Show<NameEnterPopup>(new NameEnterPopupData("NameEnterPopup"));
        nameEnterSignal.Listen(OnNameEnterCompleted);
    }

    private void OnNameEnterCompleted(string name)
    {
        nameEnterSignal.Unlisten(OnNameEnterCompleted);

        Complete();
    }

    public override void Complete()
    {

        base.Complete();

    }
    public override CutsceneCommandResponse GetCommandResponse()
    {
        return null;
    }

    public override void ProcessCommandData()
    {
        if(commandData == null)return;
    }

    #endregion
}
