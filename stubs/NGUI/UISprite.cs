// Stand-in for the NGUI toolkit: UISprite, a widget showing one named sprite of an atlas (state only).
using UnityEngine;

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	/// The atlas entry of spriteName, or null.
	public UISpriteData GetAtlasSprite() { return mAtlas == null ? null : mAtlas.GetSprite(mSpriteName); }

	public override Texture mainTexture { get { return mAtlas == null ? null : mAtlas.texture; } set { } }

	public override Vector4 border
	{
		get
		{
			UISpriteData d = GetAtlasSprite();
			return d == null ? base.border : new Vector4(d.borderLeft, d.borderBottom, d.borderRight, d.borderTop);
		}
		set { base.border = value; }
	}

	/// Takes the sprite's own size from the atlas.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData d = GetAtlasSprite();
		if (d != null && (type == Type.Simple || type == Type.Filled)) SetDimensions(d.width, d.height);
	}
}
