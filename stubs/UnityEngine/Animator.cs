// Stand-in for the Unity engine: UnityEngine.Animator, a plain holder of an animation state machine's parameters and current state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters_ = new Dictionary<string, object>();
		readonly Dictionary<int, AnimatorStateInfo> states_ = new Dictionary<int, AnimatorStateInfo>();

		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public int parameterCount { get { return parameters_.Count; } }

		public void Play(string state_name) { Play(state_name, -1, float.NegativeInfinity); }
		public void Play(string state_name, int layer) { Play(state_name, layer, float.NegativeInfinity); }
		public void Play(string state_name, int layer, float normalized_time)
		{
			string short_name = state_name.Substring(state_name.LastIndexOf('.') + 1);
			states_[Math.Max(layer, 0)] = new AnimatorStateInfo(StringToHash(short_name), StringToHash(state_name));
		}
		public void Play(int state_name_hash, int layer, float normalized_time)
		{
			states_[Math.Max(layer, 0)] = new AnimatorStateInfo(state_name_hash, state_name_hash);
		}
		public void Stop() { }
		public void Rebind() { states_.Clear(); }
		/// <summary>
		/// This does nothing, unlike Unity, where Update advances the animation by the given time.
		/// </summary>
		public void Update(float delta_time) { }
		public void SetTime(double time) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			AnimatorStateInfo info;
			return states_.TryGetValue(layer, out info) ? info : new AnimatorStateInfo(0, 0);
		}

		public void SetTrigger(string name) { parameters_[name] = true; }
		public void ResetTrigger(string name) { parameters_[name] = false; }
		public void SetBool(string name, bool value) { parameters_[name] = value; }
		public void SetInteger(string name, int value) { parameters_[name] = value; }

		// the same name always gives the same number (FNV-1a)
		internal static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}
	}

	// The clips behind a state are assets that are not here, so a state's length is 0 and it has finished as soon as it starts.
	public partial struct AnimatorStateInfo
	{
		readonly int short_name_hash_;
		readonly int full_path_hash_;

		internal AnimatorStateInfo(int short_name_hash, int full_path_hash) { short_name_hash_ = short_name_hash; full_path_hash_ = full_path_hash; }

		public int shortNameHash { get { return short_name_hash_; } }
		/// <summary>
		/// Length is fixed at one thirtieth of a second and normalizedTime at 2, so every state
		/// reads as already finished; Unity reports the playing clip's length and progress.
		/// </summary>
		public float length { get { return 1f / 30f; } }
		public float normalizedTime { get { return 2f; } }
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == short_name_hash_ || h == full_path_hash_; }
	}

	public partial class RuntimeAnimatorController : Object
	{
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
	}
}
