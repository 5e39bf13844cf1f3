// Stand-in for Zenject: the game names the namespace in `using` lines only.
namespace Zenject
{
	internal static class NamespacePlaceholder { }
}
