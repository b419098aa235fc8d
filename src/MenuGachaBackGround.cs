/*
 * Tints the gacha background's textures one colour at a time; each setter changes only its own
 * texture's color.
 */
using UnityEngine;

public class MenuGachaBackGround : MenuPrefabBase
{
	[SerializeField] private UITexture back_sprite_;
	[SerializeField] private UITexture gradation_sprite_;
	[SerializeField] private UITexture emblem_sprite_;
	[SerializeField] private UITexture top_circle_sprite_;
	[SerializeField] private UITexture bottom_circle_sprite_;
	

	public void SetBackColor(Color color)
	{
		back_sprite_.color = color;
	}

	public void SetGradationkColor(Color color)
	{
		gradation_sprite_.color = color;
	}

	public void SetEmblemColor(Color color)
	{
		emblem_sprite_.color = color;
	}

	public void SetCircleColor(Color color)
	{
		// Both circles always share one colour.
		top_circle_sprite_.color = color;
		bottom_circle_sprite_.color = color;
	}
}
