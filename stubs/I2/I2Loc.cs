// Stand-in for I2 Localization (namespace I2.Loc): the game names the namespace in `using` lines only.
namespace I2.Loc
{
	internal static class NamespacePlaceholder { }
}
