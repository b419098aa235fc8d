/*
 * Tab button for the select window. Init sets its label and callback, and the set methods switch
 * its sprite and colors between the active and inactive looks.
 */
using UnityEngine;
using System;

public class MenuSelectTabButton :MonoBehaviour 
{
	[SerializeField]
	private UILabel text_;

	[SerializeField]
	private UISprite sprite_;

	[SerializeField]
	private BoxCollider collider_;

	private Action call_back_;
	
	[SerializeField]
	private string on_sprite_name_ = string.Empty;
	[SerializeField]
	private string off_sprite_name_ = string.Empty;
	
	/// <summary>
	/// Takes both the text and the bitmap font from the same TextManager entry.
	/// </summary>
	public void Init(Action call_back, string text_key)
	{
		TextManager.TextData text_data = GameSystem.instance.text_manager.GetTextData (text_key);
		text_.text = text_data.text;
		text_.bitmapFont = text_data.font_;
		call_back_ = call_back;
	}
	
	public void PushButton()
	{
		// With no callback the press does nothing, not even a sound.
		if(call_back_ != null)
		{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004");
			call_back_();
		}
	}
	
	/// <summary>
	/// Active tabs show white text with a black outline and the on sprite; inactive tabs show the
	/// reverse colors and the off sprite. A null text_ is skipped here.
	/// </summary>
	public void SetTabActive(bool active)
	{
		if(active == true)
		{
			if(text_ != null)
			{
				text_.color = Color.white;
				text_.effectColor = Color.black;
			}
			
			sprite_.spriteName = on_sprite_name_;
		}
		else
		{
			if(text_ != null)
			{
				text_.color = Color.black;
				text_.effectColor = Color.white;
			}
			sprite_.spriteName = off_sprite_name_;
		}
	}
	
	/// <summary>
	/// The sprite shown now becomes the off sprite, and the second argument becomes the sprite used
	/// when the tab is active.
	/// </summary>
	public void SetSprite(string sprite_name, string on_sprite_name)
	{
		sprite_.spriteName = sprite_name;
		on_sprite_name_ = on_sprite_name;
		off_sprite_name_ = sprite_name;
	}
	
	public void SetTextActive(bool active)
	{
		text_.enabled = active;
	}
	
	/// <summary>
	/// Also enables or disables the collider, so a tab can be greyed out and made unclickable in
	/// one call.
	/// </summary>
	public void SetColor(Color color, bool active = true)
	{
		sprite_.color = color;
		text_.effectColor = color;
		collider_.enabled = active;
	}
}
