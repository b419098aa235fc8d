// Stand-in for the NGUI toolkit: UILabel, a text widget; its text and style read back as set and its printed size is a plain estimate.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	static readonly Regex sMarkup = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?url(?:=[^\]]*)?|c|/c)\]");

	string mText = "";
	int mFontSize = 16;
	UIFont mFont;
	Color mEffectColor = Color.black;
	Overflow mOverflow = Overflow.ShrinkContent;

	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = Vector2.one;
	public FontStyle fontStyle = FontStyle.Normal;
	public bool applyGradient = false;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public int spacingX = 0;
	public int spacingY = 0;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			FitToText();
		}
	}

	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(value, 1); FitToText(); } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public virtual Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; FitToText(); } }

	/// Size the text takes: each line measured at half the font size for a narrow character and the whole
	/// size for a wide one, markup left out; lines wrap at the width unless the label resizes freely.
	public Vector2 printedSize
	{
		get
		{
			float wrap = mOverflow == Overflow.ResizeFreely ? float.MaxValue : mWidth;
			float w = 0f;
			int lines = 0;
			foreach (string line in sMarkup.Replace(mText, "").Split('\n'))
			{
				float x = 0f;
				++lines;
				foreach (char ch in line)
				{
					float cw = (ch < 0x2000 ? mFontSize * 0.5f : mFontSize) + spacingX;
					if (x > 0f && x + cw > wrap)
					{
						w = Mathf.Max(w, x);
						x = 0f;
						++lines;
					}
					x += cw;
				}
				w = Mathf.Max(w, x);
			}
			return new Vector2(w, lines * mFontSize + (lines - 1) * spacingY);
		}
	}

	/// A label that resizes to its text takes its printed size.
	void FitToText()
	{
		if (mOverflow == Overflow.ResizeFreely)
		{
			Vector2 s = printedSize;
			SetDimensions(Mathf.CeilToInt(s.x), Mathf.CeilToInt(s.y));
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			SetDimensions(mWidth, Mathf.CeilToInt(printedSize.y));
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) FitToText();
	}
}
