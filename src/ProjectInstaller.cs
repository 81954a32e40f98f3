using PuzzleCafe.Installer;
using Zenject;

/// <summary>
/// The game's project-wide bindings, installed once by the ProjectContext (Resources/ProjectContext)
/// as the parent of every scene's container.
/// </summary>
public class ProjectInstaller : MonoInstaller<ProjectInstaller>
{
    public override void InstallBindings()
    {
        Installer<FluxInstaller>.Install(Container);
    }
}
