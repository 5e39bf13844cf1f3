// Stand-in for Unity namespaces the game only names in using lines: an internal placeholder makes each namespace exist for `using`.
namespace UnityEngine.U2D { internal static class Placeholder { } }
namespace UnityEngine.Profiling { internal static class Placeholder { } }
namespace UnityEngine.Assertions { internal static class Placeholder { } }
namespace UnityEngine.Analytics { internal static class Placeholder { } }
namespace UnityEngine.Advertisements { internal static class Placeholder { } }
namespace UnityEngine.TextCore.LowLevel { internal static class Placeholder { } }
namespace UnityEngine.Networking { internal static class Placeholder { } }
