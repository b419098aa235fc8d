using System;

namespace Tutorial
{
	/// <summary>
	/// Decides a scene change while the tutorial runs: TutorialSceneCtrl hands it the scene asked for, and it calls
	/// on_transit with the scene to change to once the change may go ahead.
	/// </summary>
	public interface ITutorialTransitter
	{
		void Transit(string scene_name, Action<string> on_transit);
	}
}
