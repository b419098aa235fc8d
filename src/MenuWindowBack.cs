/*
 * Resizes a window background sprite and sets the draw depth of that sprite and of its UIPanel
 * separately.
 */
using UnityEngine;

public class MenuWindowBack : MenuPrefabBase
{
	[SerializeField]
	private UISprite sprite_ = null;

	[SerializeField]
	private UIPanel panel_ = null;

	public void SetSize(int width, int height)
	{
		sprite_.width = width;
		sprite_.height = height;
	}

	// スプライトの深度設定
	public void SetSpriteDepth(int depth)
    {
		sprite_.depth = depth;
	}

	// UIパネルの深度設定
	public void SetUIPanelDepth(int depth)
	{
		panel_.depth = depth;
	}
}
