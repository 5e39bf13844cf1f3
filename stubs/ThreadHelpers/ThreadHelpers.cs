// Stand-in for Led.ThreadHelpers: the game names the namespace in `using` lines only.
namespace Led.ThreadHelpers
{
	internal static class NamespacePlaceholder { }
}
