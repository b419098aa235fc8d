// Stand-in for the Spine runtime (Spine.AnimationStateData, SkeletonData, Animation): a skeleton's data, its animations and their lengths.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationStateData
	{
		readonly SkeletonData skeleton_data_ = new SkeletonData();

		public SkeletonData SkeletonData { get { return skeleton_data_; } }
	}

	public class SkeletonData
	{
		readonly List<Animation> animations_ = new List<Animation>();

		public List<Animation> Animations { get { return animations_; } }
	}

	public class Animation
	{
		public float Duration { get; set; }
	}
}
