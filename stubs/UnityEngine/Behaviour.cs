// Stand-in for the Unity engine: UnityEngine.Behaviour, a component that may be enabled or disabled.
namespace UnityEngine
{
	public partial class Behaviour : Component
	{
		internal bool enabled_ = true;

		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value) return;
				enabled_ = value;
				EngineLoop.OnEnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { return enabled_ && game_object_ != null && game_object_.activeInHierarchy; } }
	}
}
