// Namespaces of the maker's frameworks that the files import but use no type of; each needs a
// type to exist.
namespace PuzzleData { internal static class ImportOnly { } }
namespace GameEventManager { internal static class ImportOnly { } }
namespace VelriRio.Flux.UiSystem { internal static class ImportOnly { } }
namespace Ralrovan.Managers.NetworkManager { internal static class ImportOnly { } }
namespace Ralrovan.Managers.InventoryManager { internal static class ImportOnly { } }
namespace Ralrovan.Managers.ExchangeManager { internal static class ImportOnly { } }
namespace FluxCore.Interfaces { internal static class ImportOnly { } }
namespace FluxCore.Util { internal static class ImportOnly { } }
namespace FluxCore.EasyObjectAccess { internal static class ImportOnly { } }
namespace FluxCore.UI.LockSystem { internal static class ImportOnly { } }
namespace com.calnero.core.gui { internal static class ImportOnly { } }
namespace com.calnero.notifications { internal static class ImportOnly { } }
namespace com.calnero.IAP { internal static class ImportOnly { } }
namespace com.calnero.managers.analyticsManager { internal static class ImportOnly { } }
namespace com.calnero.managers.logManager { internal static class ImportOnly { } }
namespace com.calnero.managers.serverManager { internal static class ImportOnly { } }
namespace com.calnero.managers.localNotificationManager { internal static class ImportOnly { } }
namespace com.calnero.managers.autosaveManager { internal static class ImportOnly { } }
namespace UI { internal static class ImportOnly { } }
namespace Match3.Internal { internal static class ImportOnly { } }
