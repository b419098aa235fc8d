/*
 * A mail row with text only. UpdateInformation stores the gift_id, sets the subject and ignores
 * the received time. OnClickMail reports the stored id, or -1 if the row was never updated.
 */
using System;
using UnityEngine;
using WebClient.Struct;

public class JustMail : MenuPrefabBase, MailListWindow.IMailPrefabComponent
{
	#region Prefab Referencees.
	[SerializeField]
	private MenuDragScrollView dragger_;
	[SerializeField]
	private UIWidget size_reference_;
	[SerializeField]
	private UILabel subject_label_;
	[SerializeField]
	private UISprite base_sprite_;
	#endregion
	
	private int showing_mail_id_ = -1;
	
	public Vector2 prefab_size { get { return size_reference_.localSize; } }
	public Action<int> on_click
	{ get; set; }

	public MenuDragScrollView drag_scroll_view { get { return dragger_; } }
	

	public void UpdateInformation(GiftData source, float response_recieved_time)
	{
		
		showing_mail_id_ = source.gift_id;
		subject_label_.text = source.title;
		// New mail uses the sprite's own colors through white, and read mail is tinted gray.
		base_sprite_.color = source.is_new ? Color.white : Color.gray;
	}

	void OnClickMail()
	{
		if (on_click != null)
			on_click(showing_mail_id_);
	}
}
