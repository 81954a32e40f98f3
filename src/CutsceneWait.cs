using System.Globalization;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Waits the given number of seconds on a DOTween sequence and then completes.
/// </summary>
public class CutsceneWait : CutsceneCommand
{
    public enum Params
    {
        Duration,
    }

    public float duration = 2;

    #region implemented abstract members of CutsceneCommand


    public override void Start()
    {

        base.Start();


        Sequence sequence = DOTween.Sequence();

        sequence.AppendInterval(duration);
        sequence.OnComplete(()=> Complete() );
        
       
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
        if (commandData == null) return;
        // Duration is required; a missing key makes float.Parse throw instead of keeping the
        // default of 2. It is stored in the invariant culture, whatever the machine's culture.
        duration = float.Parse(commandData.GetParam(Params.Duration.ToString()), CultureInfo.InvariantCulture);
    }

    #endregion
}
