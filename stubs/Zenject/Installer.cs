// Stand-in for the Zenject dependency-injection library.

namespace Zenject
{
    /// <summary>
    /// A plain installer run from another installer with Installer&lt;T&gt;.Install(Container).
    /// </summary>
    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        /// <summary>
        /// Makes the installer through the container (so it may have [Inject] members) and runs
        /// its InstallBindings against that container.
        /// </summary>
        public static void Install(DiContainer container)
        {
            if (container == null)
            {
                throw new ZenjectException("Installer " + typeof(TDerived).Name + " was given a null container.");
            }
            var installer = (TDerived)container.Instantiate(typeof(TDerived), new InjectArgs());
            installer.SetContainer(container);
            installer.InstallBindings();
        }
    }
}
