// Stand-in for the GameAnalytics SDK namespace (GameAnalyticsSDK), which the game names in `using` lines only.
namespace GameAnalyticsSDK { internal static class NamespacePlaceholder { } }
