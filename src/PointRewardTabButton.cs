/*
 * Tab button whose write-only properties set its label text and sprite name, skipping whichever
 * widget is unassigned.
 */
using UnityEngine;

public class PointRewardTabButton : TabController {
	//タブに表示するラベル
	[SerializeField]
	private UILabel tab_label_;

	//タブの2Dスプライト
	[SerializeField]
	private UISprite tab_sprite_;

	public string tab_name_ { set { if(tab_label_ != null) { tab_label_.text = value; } } }
	public string sprite_name_ { set { if(tab_sprite_ != null) { tab_sprite_.spriteName = value; } } }
}
