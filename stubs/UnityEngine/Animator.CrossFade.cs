// Stand-in for the Unity engine: UnityEngine.Animator.CrossFade; with no clips to blend, a cross-fade goes to the state at once.
namespace UnityEngine
{
	public partial class Animator
	{
		public void CrossFade(string state_name, float transition_duration) { Play(state_name, -1); }
		public void CrossFade(string state_name, float transition_duration, int layer) { Play(state_name, layer); }
		public void CrossFade(string state_name, float transition_duration, int layer, float normalized_time) { Play(state_name, layer, normalized_time); }
	}
}
