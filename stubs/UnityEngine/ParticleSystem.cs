// Stand-in for the Unity engine: UnityEngine.ParticleSystem, a plain holder of a particle effect's play state; an effect is over after its start delay and duration.
using System;

namespace UnityEngine
{
	public partial class ParticleSystem : Component
	{
		bool playing_;
		float started_at_;

		// the effect's own settings are in assets that are not here, so its duration is 0
		public float duration { get { return 0f; } }
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;

		public bool isStopped { get { return !playing_ || Time.time - started_at_ >= startDelay + duration; } }

		public void Play() { playing_ = true; started_at_ = Time.time; }
		public void Simulate(float t, bool with_children, bool restart) { if (restart) playing_ = false; }
	}
}
