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

	static readonly Regex sMarkup = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?url(?:=[^\]]*)?|c|/c)\]");

	string mText = "";
	int mFontSize = 16;
	UIFont mFont;
	Color mEffectColor = Color.black;

	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = Vector2.one;
	public FontStyle fontStyle = FontStyle.Normal;
	public bool applyGradient = false;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(value, 1); } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public virtual Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	/// Size the text takes: each line measured at half the font size for a narrow character and the whole
	/// size for a wide one, markup left out; lines wrap at the width.
	public Vector2 printedSize
	{
		get
		{
			float w = 0f;
			int lines = 0;
			foreach (string line in sMarkup.Replace(mText, "").Split('\n'))
			{
				float x = 0f;
				++lines;
				foreach (char ch in line)
				{
					float cw = ch < 0x2000 ? mFontSize * 0.5f : mFontSize;
					if (x > 0f && x + cw > mWidth)
					{
						w = Mathf.Max(w, x);
						x = 0f;
						++lines;
					}
					x += cw;
				}
				w = Mathf.Max(w, x);
			}
			return new Vector2(w, lines * mFontSize);
		}
	}
}
