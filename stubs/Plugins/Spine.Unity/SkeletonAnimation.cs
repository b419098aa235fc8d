// Stand-in for the Spine runtime (Spine.Unity.SkeletonAnimation, SkeletonDataAsset): no skeleton file is read here, so a skeleton has no animations.
namespace Spine.Unity
{
	public class SkeletonAnimation : UnityEngine.MonoBehaviour
	{
		readonly SkeletonDataAsset data_asset_ = new SkeletonDataAsset();

		public float timeScale = 1f;

		public SkeletonDataAsset SkeletonDataAsset { get { return data_asset_; } }
	}

	public class SkeletonDataAsset
	{
		readonly AnimationStateData state_data_ = new AnimationStateData();

		public AnimationStateData GetAnimationStateData()
		{
			return state_data_;
		}
	}
}
