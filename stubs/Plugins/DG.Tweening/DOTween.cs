// Stand-in for DOTween (DG.Tweening): the game names the namespace in using directives and takes nothing from it.
namespace DG.Tweening
{
	// A namespace is seen from another assembly only through a type in it.
	internal static class DOTween
	{
	}
}
