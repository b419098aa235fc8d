/*
 * Switches a tab between its active and normal look by swapping the sprite name and replacing the
 * label's parameter list, then reapplying the label. SetSpriteName only stores new names, which
 * take effect on the next SetTabActive.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuLoginBounsTabController : TabController
{
	#region -Component
	public UISprite sprite_;
	#endregion
	#region -SerializeField
	[SerializeField]
	ExternalizedUILabel text_;
	
	[SerializeField]
	List<UIParameter.LabelParamObjectType> normal_text_param_ ;
	
	[SerializeField]
	List<UIParameter.LabelParamObjectType> active_text_param_ ;
	
	[SerializeField]
	string normal_sprite_name_ = string.Empty;
	[SerializeField]
	string active_sprite_name_ = string.Empty;

	#endregion
	
	// Tab表示を行う
	public void SetTabActive( bool in_active )
	{
		// The list is cleared first so parameters from the previous state do not pile up.
		text_.param_objects_.Clear();
		
		if (in_active)
		{
			sprite_.spriteName = active_sprite_name_;
			foreach (var param_object_type in active_text_param_)
			{
				text_.param_objects_.Add(param_object_type);
			}
		}
		else
		{
			sprite_.spriteName = normal_sprite_name_;
			foreach (var param_object_type in normal_text_param_)
			{
				text_.param_objects_.Add(param_object_type);
			}
		}
		
		//文言を再適応
		text_.ReflectParam();
	}

	public void SetSpriteName(string in_normal_sprite_name, string in_active_sprite_name)
	{
		normal_sprite_name_ = in_normal_sprite_name;
		active_sprite_name_ = in_active_sprite_name;
	}
}
