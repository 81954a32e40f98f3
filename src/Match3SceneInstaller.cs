/*
 * Installs nothing, so this scene's container gets no bindings here.
 */
using UnityEngine;
using Zenject;

public class Match3SceneInstaller : MonoInstaller<Match3SceneInstaller>
{
    public override void InstallBindings()
    {
    }
}
