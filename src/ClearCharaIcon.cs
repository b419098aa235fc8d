/*
 * Thumbnail button for one character. SetChara picks the sprite and localized name key from the
 * id, PushIcon hands this icon to the callback stored by SetCallBack, and SetActive shows or hides
 * the selection marker.
 */
using UnityEngine;

public class ClearCharaIcon : MonoBehaviour
{
	[SerializeField]
	private LocalizeUILabel localize_label_;
	public UISprite sprite_;
	[SerializeField]
	private GameObject sprite_select_;
	protected ClearCharaCallBack call_back_; 

	public bool active_;

	public int chara_id_;

	public void SetChara(int num)
	{
		// For example, id 7 gives sprite "common_thumbnail2_chara_0007" and name key
		// "character_name_07".
		sprite_.spriteName = "common_thumbnail2_chara_" + num.ToString("D4");
		localize_label_.Key = "character_name_"+num.ToString ("D2");
		chara_id_ = num;
	}

	public void SetCallBack (ClearCharaCallBack call_back)
	{
		call_back_ = call_back;
	}

	public void PushIcon(){
		call_back_ (this);
	}

	public virtual void SetActive(bool in_active)
	{
		active_ = in_active;
		sprite_select_.gameObject.SetActive (in_active);
	}

}
