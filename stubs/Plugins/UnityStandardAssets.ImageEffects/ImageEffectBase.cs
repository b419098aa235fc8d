// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects.ImageEffectBase, ImageEffects): nothing is rendered here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ImageEffectBase : MonoBehaviour
	{
		Material material_;

		protected Material material
		{
			get
			{
				if (material_ == null)
				{
					material_ = new Material();
				}
				return material_;
			}
		}
	}

	public static class ImageEffects
	{
		public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
		{
		}
	}
}
