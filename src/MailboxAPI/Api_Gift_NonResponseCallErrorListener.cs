/*
 * Wraps each mailbox server call (list, open one, open as gacha or select gacha, open all, delete
 * one, delete all) in a MenuAPIBase subclass tied to its response and request types. Each Request
 * calls Initialize first and then hands session_id, plus any mail or character id, to
 * API_.Request. Every call except the list call first sets the four GameSystem request flags to
 * true. The list, open-all and both delete calls also log through LogOnRequest. The extension
 * methods turn equipment and summon records into single-count ItemInfo entries.
 */
using UnityEngine;
using WebClient;
using WebClient.API;
using WebClient.API.gift;
using WebClient.Struct;
using SKU;

namespace MailboxAPI
{
	public class MailListAPI : MenuAPIBase<getListResponse, getListAPI>
	{
		/// <summary>
		/// Only session_id is sent, and unlike the other calls in this file none of the GameSystem
		/// request flags are set.
		/// </summary>
		public void Request ( int mail_count_limit )
		{
			
			Initialize ();
			
			LogOnRequest ();
			
			API_.Request ( session_id );
		}
	}

	public class OpenSingleAPI : MenuAPIBase<openResponse, openAPI>
	{
		public void Request ( int target_mail_id )
		{
			
			// リクエスト前処理
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			
			Initialize ();

			API_.Request ( session_id, target_mail_id );
		}
		
		protected override void LogResponse ( openResponse response )
		{
			
			// Only the opened mail's id and message go to the log; its reward lists are not
			// written.
			MailData mail = response.mail_data;
			
			string fmt_message = string.Format ( "ID:{0} / message:{1}", 
			                                    mail.mail_id, 
			                                    mail.message );

			Debug.Log ( fmt_message );
		}
	}

	public class OpenAsGatshaAPI : MenuAPIBase<openGachaMailResponse, openGachaMailAPI>
	{
		public void Request ( int target_mail_id )
		{
			
			// リクエスト前処理
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			
			Initialize ();
			API_.Request ( session_id, target_mail_id );

		}
	}

	public class OpenAsSelectGachaAPI : MenuAPIBase<openSelectGachaMailResponse, openSelectGachaMailAPI>
	{
		public void Request ( int target_mail_id, int character_id )
		{
			
			// リクエスト前処理
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			
			Initialize ();
			// The select-gacha variant sends the chosen character_id after the mail id.
			API_.Request ( session_id, target_mail_id, character_id);
			
		}
	}

	public class OpenAllAPI : MenuAPIBase<getAllResponse, getAllAPI>
	{
		public void Request ( int open_count )
		{
			// リクエスト前処理
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			
			Initialize ();
			
			LogOnRequest ();
			
			API_.Request ( session_id );
		}
	}
	
	public class DeleteSingleAPI : MenuAPIBase<deleteResponse, deleteAPI>
	{
		public void Request ( int target_mail_id )
		{

			// リクエスト前処理
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			
			Initialize ();
			
			LogOnRequest ();

			// Deleting one mail sends its id, while the delete-all call below sends only
			// session_id.
			API_.Request ( session_id, target_mail_id );
		}
	}

	public class DeleteAllAPI : MenuAPIBase<deleteAllResponse, deleteAllAPI>
	{
		public void Request ( int delete_count )
		{
			
			// リクエスト前処理
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			
			Initialize ();
			
			LogOnRequest ();
			
			API_.Request ( session_id );
		}
	}

	public static class MailDataExtension
	{
		/// <summary>
		/// Equipment maps to its master_id and a summon to its summon_id, and each converted record
		/// gets a count of 1.
		/// </summary>
		public static ItemInfo ToItemInfo ( this EquipData equip )
		{
			ItemInfo item = new ItemInfo ();
			item.id = equip.master_id;
			item.cnt = 1;
			
			return item;
		}

		public static ItemInfo ToItemInfo ( this SummonData summon )
		{
			ItemInfo item = new ItemInfo ();
			item.id = summon.summon_id;
			item.cnt = 1;

			return item;
		}
	}
}
