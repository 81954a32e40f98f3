// Stand-in for the Zenject dependency-injection library.

namespace Zenject
{
    /// <summary>
    /// MonoInstaller named after its derived type; it behaves as MonoInstaller.
    /// </summary>
    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
    }
}
