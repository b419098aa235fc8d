// Stand-in for the NGUI toolkit: UIBasicSprite, the base of sprites and textures (fill, flip, gradient and border as plain state).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced,
	}

	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both,
	}

	protected float mFillAmount = 1f;
	protected Vector4 mBorder = Vector4.zero;	//!< left, bottom, right, top

	public Type type = Type.Simple;
	public Flip flip = Flip.Nothing;
	public bool applyGradient = false;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public virtual Vector4 border { get { return mBorder; } set { mBorder = value; } }
}
