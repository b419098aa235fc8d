using UnityEngine;
using WebClient.Struct;

/// <summary>
/// Popup that shows an opened mail: its title and message. It counts as opening from Open until its
/// close has finished; closing it with the delete button asks for the mail to be deleted.
/// </summary>
public class MailPopup : WindowLikeUIBase, OpenMailFlow.IDisplayMail
{
	[SerializeField]
	private UILabel subject_label_ = null;		//!< 件名
	[SerializeField]
	private UILabel message_label_ = null;		//!< 本文

	public bool is_mail_opening { get; protected set; }
	public bool is_deletion_required { get; protected set; }

	protected override ButtonState state_on_completely_opened { get { return ButtonState.Window; } }

	public virtual void Initialize(GiftData gift, MailData mail)
	{
		subject_label_.text = gift.title;
		message_label_.text = mail.message;
	}

	public override void Open(WindowCallBack one_shot_on_open)
	{
		is_mail_opening = true;
		base.Open(one_shot_on_open);
	}

	void OnPushClose()
	{
		Close(() => { is_mail_opening = false; });
	}

	void OnPushDelete()
	{
		is_deletion_required = true;
		OnPushClose();
	}

	protected override void OnBackKey()
	{
		OnPushClose();
	}

	protected override void OnSpawned()
	{
		base.OnSpawned();
		is_deletion_required = false;
	}
}
