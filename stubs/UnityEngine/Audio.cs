// Stand-in for the Unity engine: UnityEngine.AudioSource and AudioClip, plain holders of what would be heard; a sound is over after its clip's length.
using System;

namespace UnityEngine
{
	public partial class AudioSource : Behaviour
	{
		bool playing_;
		float started_at_;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		float Elapsed { get { return Time.time - started_at_; } }
		float Length { get { return clip == null ? 0f : clip.length; } }

		// a looping sound plays until it is stopped; any other until its clip's length has passed
		public bool isPlaying { get { return playing_ && clip != null && (loop || Elapsed < Length); } }
		public float time { get { return !isPlaying ? 0f : Length > 0f ? Elapsed % Length : 0f; } }

		public void Play() { playing_ = true; started_at_ = Time.time; }
		public void Stop() { playing_ = false; }

		// nothing is heard, so every sample is silence
		public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
	}

	// A clip's sound data is an asset that is not here: its length is 0 and it counts as loaded.
	public partial class AudioClip : Object
	{
		public float length { get { return 0f; } }
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
	}

	public enum AudioDataLoadState
	{
		Loading = 1,
		Loaded = 2,
	}
}
