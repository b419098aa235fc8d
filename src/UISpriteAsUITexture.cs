/*
 * UITexture that shows the same atlas region as a given UISprite. FixTexture sets the atlas
 * texture, converts the sprite's pixel rect into a UV rect and copies the border. It runs on
 * assignment, on OnSpawned and once in the first Update while fuga is true.
 */
using UnityEngine;

public class UISpriteAsUITexture : UITexture
{
    [SerializeField]
    UISprite original_;
    public UISprite original
    {
        set
        {
            original_ = value;
            FixTexture(original_);
        }
        get { return original_; }
    }
    public bool fuga = true;

    void OnSpawned()
    {
        FixTexture(original_);
    }
    void FixTexture(UISprite source)
    {
        if (original_ == null)
        {
            return;
        }
        mainTexture = source.atlas.texture;
        UISpriteData d = source.GetAtlasSprite();
        float x = (float)d.x / (float)mainTexture.width;
        // Flips the top-origin pixel y to a bottom-origin UV: atlas height 1024, y 100 and height
        // 50 give 1 − 150/1024 ≈ 0.854.
        float y = 1f - (float)(d.y + d.height) / (float)mainTexture.height;
        float p_width = ((float)d.width) / (float)mainTexture.width;
        float p_height = ((float)d.height) / (float)mainTexture.height;

        uvRect = new Rect(x, y, p_width, p_height);
        border = source.border;
    }
    public new void Update()
    {
        base.Update();
        // One-shot refresh; it clears itself after the first run.
        if (fuga)
        {
            fuga = false;
            FixTexture(original_);
        }
    }
}
