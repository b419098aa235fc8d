/*
 * Sets a guidance panel's header and starts loading its texture from the guidance bundle path;
 * is_loaded stays false until the loader calls back.
 */
using UnityEngine;

public class TutorialGuidanceTextureControll : MonoBehaviour
{
    public bool is_loaded { get; private set; }
    [SerializeField] AssetBundleSprite loader_;
    [SerializeField] ExternalizedUILabel header_label_;
    public void Initialize(string header, string bundle_name, string tex_name)
    {
        is_loaded = false;
        loader_.LoadTexture("AssetBundle/Guidance/", bundle_name, tex_name, false, () => { is_loaded = true; });
        header_label_.text = header;
    }
}
