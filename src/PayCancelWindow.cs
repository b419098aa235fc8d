/*
 * Popup that opens as soon as it is spawned; the back key closes it, and once it is closed it runs
 * ok_callback_ when one is set.
 */
using System;

public class PayCancelWindow : PopupBase
{
	public Action ok_callback_;

	public override void Awake()
	{
		base.Awake();
	}

	protected override void OnSpawned()
	{
		base.OnSpawned();
		Open();
		ChangeFadeCollider(true);
	}

	protected override void OnBackKey()
	{
		base.OnBackKey();
		base.Close(CloseEnd);
	}

	public void CloseEnd()
	{
		if (ok_callback_ != null)
		{
			ok_callback_();
		}
	}
}
