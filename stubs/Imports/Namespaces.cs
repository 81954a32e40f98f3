// Stand-ins for outside libraries that the game only imports (a using line, no type used):
// Odin Inspector, Doozy UI, Graphy, Firebase Analytics and FlatBuffers. Each namespace needs a type to exist.
namespace Sirenix.OdinInspector { internal static class ImportOnly { } }
namespace Doozy.Engine.UI { internal static class ImportOnly { } }
namespace Tayx.Graphy { internal static class ImportOnly { } }
namespace FirebaseAnalytics { internal static class ImportOnly { } }
namespace FlatBuffers { internal static class ImportOnly { } }
