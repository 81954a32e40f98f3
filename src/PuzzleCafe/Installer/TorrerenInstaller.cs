/*
 * Binds the game's managers the same way FluxInstaller binds FluxCore services. The container
 * takes each object from SingletonComponent<T>.Inject, keeps it as its single instance and
 * resolves it while installing. The signals for language changes and for the sound and music
 * toggles are declared in the same container, so anything bound here can fire or receive them.
 */
using FluxCore;
using Zenject;

namespace PuzzleCafe.Installer
{
    /// <summary>
    /// Binds inventory, exchange, config, social, time, localization, sound, notification and
    /// payment singletons.
    /// </summary>
    public class TorrerenInstaller : Installer<TorrerenInstaller>
    {
        public override void InstallBindings()
        {
            // The inventory and exchange managers are named with full namespaces, so these
            // bindings pick the com.calnero.managers types; NonLazy makes each one resolve when
            // the container is built rather than on first request.
            Container.Bind<com.calnero.managers.inventoryManager.InventoryManager>().FromMethod(SingletonComponent<com.calnero.managers.inventoryManager.InventoryManager>.Inject).AsSingle().NonLazy();
            Container.Bind<com.calnero.managers.exchangeManager.ExchangeManager>().FromMethod(SingletonComponent<com.calnero.managers.exchangeManager.ExchangeManager>.Inject).AsSingle().NonLazy();
            Container.Bind<GameConfigurationManager>().FromMethod(SingletonComponent<GameConfigurationManager>.Inject).AsSingle().NonLazy();
            Container.Bind<SocialApiManager>().FromMethod(SingletonComponent<SocialApiManager>.Inject).AsSingle().NonLazy();
            Container.Bind<TimeManager>().FromMethod(SingletonComponent<TimeManager>.Inject).AsSingle().NonLazy();
            // The language signal is declared before the manager that uses it is bound.
            Container.DeclareSignal<com.calnero.localization.LanguageChangedSignal>();
            Container.Bind<com.calnero.localization.LocalizationManager>().FromMethod(SingletonComponent<com.calnero.localization.LocalizationManager>.Inject).AsSingle().NonLazy();
            // Sound and music toggle signals are declared before SoundManager is bound.
            Container.DeclareSignal<com.calnero.sounds.SoundToggleSignal>();
            Container.DeclareSignal<com.calnero.sounds.MusicToggleSignal>();
            Container.Bind<com.calnero.sounds.SoundManager>().FromMethod(SingletonComponent<com.calnero.sounds.SoundManager>.Inject).AsSingle().NonLazy();
            Container.Bind<NotificationManager>().FromMethod(SingletonComponent<NotificationManager>.Inject).AsSingle().NonLazy();
            Container.Bind<FluxPaymentManager>().FromMethod(SingletonComponent<FluxPaymentManager>.Inject).AsSingle().NonLazy();
        }
    }
}
