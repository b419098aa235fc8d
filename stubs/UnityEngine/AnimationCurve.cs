// Stand-in for the Unity engine: UnityEngine.AnimationCurve and Keyframe, a curve of keys evaluated as Hermite splines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public partial struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float in_tangent, float out_tangent) { this.time = time; this.value = value; inTangent = in_tangent; outTangent = out_tangent; }
	}

	[Serializable]
	public partial class AnimationCurve
	{
		List<Keyframe> keys_ = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		// a copy of the keys in time order; setting replaces them all
		public Keyframe[] keys
		{
			get { return keys_.ToArray(); }
			set { keys_ = new List<Keyframe>(value ?? new Keyframe[0]); keys_.Sort((a, b) => a.time.CompareTo(b.time)); }
		}
		public int length { get { return keys_.Count; } }

		public static AnimationCurve EaseInOut(float time_start, float value_start, float time_end, float value_end)
		{
			return new AnimationCurve(new Keyframe(time_start, value_start, 0f, 0f), new Keyframe(time_end, value_end, 0f, 0f));
		}

		// replaces the key at index and returns the key's index once the keys are back in time order
		public int MoveKey(int index, Keyframe key)
		{
			keys_.RemoveAt(index);
			int i = 0;
			while (i < keys_.Count && keys_[i].time <= key.time) ++i;
			keys_.Insert(i, key);
			return i;
		}

		// the value at time: the end keys' values outside them, a cubic Hermite spline between two keys
		public float Evaluate(float time)
		{
			int n = keys_.Count;
			if (n == 0) return 0f;
			if (time <= keys_[0].time) return keys_[0].value;
			if (time >= keys_[n - 1].time) return keys_[n - 1].value;
			int k = 1;
			while (keys_[k].time < time) ++k;
			Keyframe a = keys_[k - 1], b = keys_[k];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
				+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}
}
