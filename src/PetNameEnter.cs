/*
 * Opens the pet-name entry popup and waits on PetNameEnterSignal; the first signal received ends
 * the step.
 */
using FluxCore.DataGenerator;
using UnityEngine;
using Zenject;

public class PetNameEnter : CutsceneCommand
{
    [Inject]
    PetNameEnterSignal petNameEnterSignal;

    [Inject]
    PopupManager popupManager;
    public string skinSetId;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {

        base.Start();

        popupManager.Show<PetNameEnterPopup>(new PetNameEnterPopupData("PetNameEnterPopup"));
        petNameEnterSignal.Listen(OnNameEnterCompleted);
    }

    private void OnNameEnterCompleted(string name)
    {
        // Unsubscribing first means a later signal cannot complete this step again. The entered
        // name is not used here.
        petNameEnterSignal.Unlisten(OnNameEnterCompleted);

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
