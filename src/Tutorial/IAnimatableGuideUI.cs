using UnityEngine;

namespace Tutorial
{
	/// <summary>
	/// A guide (message box, teacher, ...) that plays an animation when it is shown and hidden: GuideFunctions hides it
	/// and waits for the animation before it despawns it.
	/// </summary>
	public interface IAnimatableGuideUI
	{
		Transform transform { get; }

		bool isAnimating { get; }

		void Show();

		void Hide();
	}
}
