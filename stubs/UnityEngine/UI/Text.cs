// Stand-in for the Unity engine: UnityEngine.UI.Text, the engine's own UI label (the game draws with NGUI; only named).
namespace UnityEngine.UI
{
	public partial class Text : Component
	{
	}
}
