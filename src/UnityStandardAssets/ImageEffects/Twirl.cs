using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// Builds and caches meshes with one triangle per framebuffer texel, split into several meshes
    /// to keep each under the index limit. The cache is static, so it is shared by every caller.
    /// </summary>
    class Triangles
    {
        private static Mesh[] meshes;
        private static int currentTris;

        /// <summary>
        /// A single null slot counts as having no meshes, which makes GetMeshes rebuild the whole
        /// set.
        /// </summary>
        private static bool HasMeshes()
        {
            if (meshes == null)
            {
                return false;
            }

            for (var i = 0; i < meshes.Length; i++)
            {
                if (null == meshes[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The meshes are created with HideFlags.DontSave, so they are destroyed explicitly here
        /// and not left to scene unloading.
        /// </summary>
        private static void Cleanup()
        {
            if (meshes == null)
            {
                return;
            }

            for (var i = 0; i < meshes.Length; i++)
            {
                if (null != meshes[i])
                {
                    Object.DestroyImmediate(meshes[i]);
                    meshes[i] = null;
                }
            }
            meshes = null;
        }

        private static Mesh[] GetMeshes(int totalWidth, int totalHeight)
        {
            // We need quads to draw into our framebuffer, changing the blend mode of
            // any material isn't feasible because we can only draw into the currently bound MRT.
            // We also can't use the graphics blit since this will draw a single quad (only 6 verts), which does not provide
            // the result we want. We need one quad per framebuffer texel to affect (and we want to be able to
            // attract / repulse any number of particles). Unity's MeshTopology.Quads is not supported any longer.
            // Sadly this means we need to produce an equally sized
            // triangle mesh. To keep the script execution and overdraw down we don't use quads but triangles covering the
            // the same space as two quads would, in order to do this we generate a special mesh and store if for later reuse.

            if (HasMeshes() && currentTris == (totalWidth * totalHeight))
            {
                return meshes;
            }

            // when we reach this place we either don't have a mesh yet or we need to rebuild it due to a settings change.

            const int maxTrisPerMesh = 21666;	// 21666 * 1.5 (verts per quad) = 32499; 32499 * 2 = 64998 indices per mesh; the maximum is 65000

            // Example: 1920x1080 gives 2,073,600 triangles. Divided by 21666 that is 95.7, so 96
            // meshes are built.
            var numTris = (totalWidth * totalHeight);
            currentTris = numTris;
            var numMeshes = Mathf.CeilToInt((1.0f * numTris) / (1.0f * maxTrisPerMesh));
            meshes = new Mesh[numMeshes];

            var i = 0;
            var j = 0;
            // Each pass takes up to maxTrisPerMesh triangles starting at offset i. In the
            // 1920x1080 case, the last mesh gets 2,073,600 - 95 * 21666 = 15,330.
            for (i = 0; i < numTris; i += maxTrisPerMesh)
            {
                var thisMeshTriCount = Mathf.FloorToInt(Mathf.Clamp(numTris - i, 0.0f, maxTrisPerMesh));
                meshes[j] = GetMesh(thisMeshTriCount, i, totalWidth, totalHeight);
                j++;
            }

            return meshes;
        }

        /// <summary>
        /// All three vertices of a triangle share the texel position. uv gives the corners (0,0),
        /// (1,0) and (0,1), and uv2 repeats the texel coordinate.
        /// </summary>
        private static Mesh GetMesh(int triCount, int triOffset, int totalWidth, int totalHeight)
        {
            var mesh = new Mesh();
            mesh.hideFlags = HideFlags.DontSave;

            var verts = new Vector3[triCount * 3];

            var uvs = new Vector2[triCount * 3];

            var uvs2 = new Vector2[triCount * 3];

            var tris = new int[triCount * 3];

            for (var i = 0; i < triCount; i++)
            {
                var idx = i * 3;

                var id = triOffset + i;

                // Column is id % totalWidth and row is id / totalWidth, using integer division.
                // Example: width 4 and id 6 give x = 0.5 and row 1. Both values lie in [0, 1)
                // before being mapped to -1..1.
                float x = Mathf.Floor(id % totalWidth) / totalWidth;
                float y = Mathf.Floor(id / totalWidth) / totalHeight;

                var basev = new Vector3(x * 2 - 1, y * 2 - 1, 1.0f);

                verts[idx] = basev;
                verts[idx + 1] = basev;
                verts[idx + 2] = basev;

                uvs[idx] = new Vector2(0.0f, 0.0f);
                uvs[idx + 1] = new Vector2(1.0f, 0.0f);
                uvs[idx + 2] = new Vector2(0.0f, 1.0f);

                uvs2[idx] = new Vector2(x, y);
                uvs2[idx + 1] = new Vector2(x, y);
                uvs2[idx + 2] = new Vector2(x, y);

                tris[idx] = idx;
                tris[idx + 1] = idx + 1;
                tris[idx + 2] = idx + 2;
            }

            mesh.vertices = verts;
            mesh.triangles = tris;

            mesh.uv = uvs;
            mesh.uv2 = uvs2;

            return mesh;
        }
    }

    /// <summary>
    /// Twirl has the same parameters as Vortex, but a smaller default radius of 0.3.
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/Displacement/Twirl")]
    public class Twirl : ImageEffectBase
    {
        public Vector2 radius = new Vector2(0.3F, 0.3F);

        public float angle = 50;

        public Vector2 center = new Vector2(0.5F, 0.5F);

        // Called by camera to apply image effect
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {

            ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
        }
    }
}
