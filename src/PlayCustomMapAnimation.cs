/*
 * Spawns a prefab loaded from Resources under "Animations/MapItemAnimations/" and completes when
 * the prefab's DestroyAfterParticleEmitComplete component calls its OnComplete, after being given
 * the parsed duration.
 */
using UnityEngine;

public class PlayCustomMapAnimation : CutsceneCommand
{
    public enum Params
    {
        PrefabName, Duration
    }

    public string prefabName;
    public float duration;

    #region implemented abstract members of CutsceneCommand
    public override void Start()
    {
        base.Start();
        GameObject particle = Object.Instantiate (Resources.Load<GameObject>("Animations/MapItemAnimations/" + prefabName)); 
        DestroyAfterParticleEmitComplete destroyComp =  particle.GetComponentInChildren<DestroyAfterParticleEmitComplete>();
        destroyComp.SetDuration(duration);
        destroyComp.OnComplete = Complete;
    }
    

    public override CutsceneCommandResponse GetCommandResponse()
    {
        return null;
    }

    public override void ProcessCommandData()
    {
        if(commandData == null)return;


        prefabName = commandData.GetParam(Params.PrefabName.ToString());
        string durationStr = commandData.GetParam(Params.Duration.ToString());

        // Duration is optional: a missing or unparsable value gives 0. For example, "2.5" sets 2.5
        // seconds in a culture that uses a dot, while "abc" sets 0.
        if(string.IsNullOrEmpty(durationStr) || float.TryParse(durationStr, out duration) == false)
        {
            duration = 0f;
        }
    }

    #endregion
}
