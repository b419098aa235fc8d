/*
 * Vortex is a camera image effect that passes its angle, center and radius to
 * ImageEffects.RenderDistortion, which draws the distorted source into the destination using the
 * material from ImageEffectBase.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/Displacement/Vortex")]
    public class Vortex : ImageEffectBase
    {
        public Vector2 radius = new Vector2(0.4F, 0.4F);

        public float angle = 50;

        public Vector2 center = new Vector2(0.5F, 0.5F);

        // Called by camera to apply image effect
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
        }
    }
}
