/*
 * Base for components that need a set of textures. Each Request call releases the previous set,
 * registers every request with the texture manager, and calls OnLoaded once all of them have
 * delivered a texture. Release also runs on destroy, dropping the manager's references.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

abstract public class TextureRequestorBase : MonoBehaviour
{
    Dictionary<TextureRequest, Texture2D> loaded_textures_ = new Dictionary<TextureRequest, Texture2D>();

    protected void Request(TextureRequest param)
    {
        var request_list = new List<TextureRequest>();
        request_list.Add(param);
        Request(request_list);
    }

    protected void Request(List<TextureRequest> param_list)
    {
        // Releasing first unreferences the old set and removes any of it still waiting, so those
        // requests are not called back.
        Release();

        foreach (var p in param_list)
        {
            // Dictionary.Add throws if the same request object is listed twice.
            loaded_textures_.Add(p, null);
            p.on_loaded = OnEachTextureLoaded;
        }

        // All callbacks are set before any request goes out, because a cached texture is delivered
        // from inside RequestTexture.
        foreach (var p in param_list)
        {
            tex_req_manager.RequestTexture(p);
        }
    }

    protected virtual void Release()
    {
        foreach (var param in loaded_textures_.Keys)
        {
            tex_req_manager.Unreference(param);
        }

        loaded_textures_.Clear();
    }

    void OnDestroy()
    {
        Release();
    }

    public virtual void OnEachTextureLoaded(TextureRequest param, Texture2D texture)
    {
        loaded_textures_[param] = texture;

        // OnLoaded fires only once every entry holds a non-null texture.
        if (loaded_textures_.Values.Any(tex => tex == null)) return;

        OnLoaded(loaded_textures_.Select(kvp => kvp.Value).ToList());
    }

    protected abstract void OnLoaded(List<Texture2D> textures);

    TextureLoadManager tex_req_manager { get { return GameSystem.instance.texture_load_manager; } }
}
