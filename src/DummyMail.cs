/*
 * Serializable mail record filled in the inspector, with normal-mail fields, gift fields, message
 * lines joined on read, and a Clone that copies every field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class DummyMail
{
	//!通常メール
	//--ここから----------
	public int mail_id = 0;
    public string subject = string.Empty;

	[SerializeField]
	private List<string> inspector_message = new List<string>();
    /// <summary>
    /// Joins the inspector lines with newlines, e.g. ["Hi","Bye"] gives "Hi\nBye"; Aggregate with
    /// no seed throws on an empty list, so at least one line is needed.
    /// </summary>
    public string message { get { return inspector_message.Aggregate((arg1, arg2) => arg1 + '\n' + arg2); } }
    public string issued_date = string.Empty;
	//--ここまで----------

	//!報酬メール
	//--ここから----------
    public bool is_gift = false;
	public int item_id = 0;
	public int item_type_id = 0;
	public int item_amount = 0;
	public bool is_unread = false;
	public bool is_expirable = false;
	public int seconds_expire_in = 0;
	//--ここまで----------
	
	public DummyMail Clone()
	{
		var mail = new DummyMail();
        mail.mail_id = mail_id;
        mail.subject = subject;
        // The list reference is assigned, so the clone and the original share one message list.
        mail.inspector_message = inspector_message;
        mail.issued_date = issued_date;
        mail.is_gift = is_gift;
        mail.item_id = item_id;
        mail.item_type_id = item_type_id;
        mail.item_amount = item_amount;
        mail.is_unread = is_unread;
        mail.is_expirable = is_expirable;
        mail.seconds_expire_in = seconds_expire_in;
		return mail;
	}
}
