// Stand-in for the NGUI toolkit: UITexture, a widget showing a whole texture or a part of it (state only).
using UnityEngine;

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	/// The shown part of the texture, in 0..1 texture coordinates.
	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	/// Takes the size of the shown part of the texture.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null && (type == Type.Simple || type == Type.Filled))
			SetDimensions(Mathf.RoundToInt(mTexture.width * mRect.width), Mathf.RoundToInt(mTexture.height * mRect.height));
	}
}
