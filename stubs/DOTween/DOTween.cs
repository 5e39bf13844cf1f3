// Stand-in for DOTween (namespace DG.Tweening): the game names the namespace in `using` lines only.
namespace DG.Tweening
{
	internal static class NamespacePlaceholder { }
}
