// Stand-in for the NGUI toolkit: UIAtlas, a texture with its list of named sprites (plain data).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	List<UISpriteData> mSprites = new List<UISpriteData>();
	Texture mTexture;	//!< the atlas texture (blank placeholder when none was loaded)

	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }
	public Texture texture { get { return mTexture; } set { mTexture = value; } }

	/// The sprite of that name, or null.
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (var s in mSprites)
			if (s != null && s.name == name) return s;
		return null;
	}
}
