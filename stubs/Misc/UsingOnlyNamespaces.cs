// Stand-ins for namespaces of other projects' code that the game names in `using` lines only (each needs one type to be visible).
namespace DeviceHardware { internal static class NamespacePlaceholder { } }
namespace Runner { internal static class NamespacePlaceholder { } }
namespace Tournament { internal static class NamespacePlaceholder { } }
namespace FF9.UI { internal static class NamespacePlaceholder { } }
namespace read.bubble.shoot.level.popmix.AudioFiles { internal static class NamespacePlaceholder { } }
namespace read.bubble.shoot.level.popmix.tourney.ui { internal static class NamespacePlaceholder { } }
namespace read.bubble.shoot.level.popmix.ui.main { internal static class NamespacePlaceholder { } }
namespace CandyFrenzy { internal static class NamespacePlaceholder { } }
namespace OKMediator { internal static class NamespacePlaceholder { } }
namespace SEng { internal static class NamespacePlaceholder { } }
namespace MOGIAP { internal static class NamespacePlaceholder { } }
