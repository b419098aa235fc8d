/*
 * Sends the awakened-memoria power-up request in two variants, a regular one and a tutorial one,
 * both through the shared MenuAPIBase flow. Request raises the GameSystem refresh flags, resets
 * state with Initialize, then passes the session id, the memoria's instance id, the power-up count
 * and a dictionary kind to the underlying request object. The base class stores the reply and
 * raises its events, and powerup_response exposes that reply through IPowerupResponse. The
 * tutorial variant also advances the newbie tutorial step on success.
 */
using UnityEngine;
using _ExternalAssets.Scripts.Wrappers;
using ZWrapper;
using ZXing;
using ZXing.QrCode;
using ZXing.Common;
using tm.Extensions;
using WebClient;
using WebClient.API;
using LitJson;
using WebClient.API.Request;
using WebClient.Response;
using WebClient.Struct;
using power = WebClient.API.memoria.powerupResponse;

namespace MemoriaAPI
{
	/* ========================================================================================= */
	/* powerupAPI																				 */
	/* 覚醒記憶強化API																			 */
	/* ========================================================================================= */	
	public class PowerupAPI : MenuAPIBase<power, WebClient.API.memoria.powerupAPI>, IPowerupAPI
	{
		public PowerupAPI()
		{
		}

        public void Request(UserEquipParam base_memoria, int powerup_times)
        {
			//通信後に取得するAPIのリクエストを立てる
			GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
			GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
			GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
			GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得
 
            // Initialize must come before API_.Request, because it clears response and error_info
            // and swaps in a fresh API_ whose handlers include NotifyCommunicationEnded and
            // GoTitle.
            Initialize();
            LogOnRequest("instance_id : " + base_memoria.instance_id,
                         "cnt : " + powerup_times );
			
			// The dictionary kind is looked up from the memoria's master id (id), while the
			// request itself identifies the memoria by instance_id.
			int dictionary_kind = Seven.GetDictionaryKind(base_memoria.id);

			API_.Request(session_id, base_memoria.instance_id, powerup_times, dictionary_kind );
        }

        /// <summary>
        /// Replaces the attribute-driven base logging with a fixed dump of the upgraded equipment,
        /// followed by one use_item_id and remained_num pair per item_info entry.
        /// </summary>
        protected override void LogResponse(power response)
        {
            string text = string.Empty;
            text += "instance_id : " + response.equip_data.instance_id + "\n";
            text += "master_id   : " + response.equip_data.master_id + "\n";
            text += "level       : " + response.equip_data.level + "\n";

            foreach(DicEvolutionCost con in response.item_info)
            {
                text += "use_item_id : " + con.master_id + "\n";
                text += "remained_num: " + con.num + "\n";
            }

            UnityEngine.Debug.Log(text);
        }

        protected override void Success(power response)
        {
            base.Success(response);
        }

		/// <summary>
		/// Powerup Response
		/// </summary>
		public IPowerupResponse powerup_response
		{
			// Null until Success stores a reply, and reset to null by Initialize at the start of
			// every Request.
			get{ return response; }
		}
    }

	public class TutorialPowerupAPI : MenuAPIBase<WebClient.API.tutorial.powerupResponse, WebClient.API.tutorial.powerupAPI>, IPowerupAPI
	{
		public TutorialPowerupAPI()
		{
		}

        public void Request(UserEquipParam base_memoria, int powerup_times)
        {
			//通信後に取得するAPIのリクエストを立てる
			GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
			GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
			GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
			GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得
 
            Initialize();
            LogOnRequest("instance_id : " + base_memoria.instance_id,
                         "cnt : " + powerup_times );

			int dictionary_kind = Seven.GetDictionaryKind(base_memoria.id);

			API_.Request(session_id, base_memoria.instance_id, powerup_times, dictionary_kind );
        }

        protected override void Success(WebClient.API.tutorial.powerupResponse response)
        {
            // base.Success runs first, so on_end and on_succeeded listeners fire before the
            // tutorial step moves.
            base.Success(response);
			Tutorial.TutorialSystem Tut = GameSystem.instance.tutorial_system;
			// Advances the tutorial flag to the next enum value by integer arithmetic, so an
			// underlying value of 4 becomes 5.
			Tut.newbie_tutorial_flag = (GameDefine.TUTORIAL_FLAG)((int)(Tut.newbie_tutorial_flag) + 1);
        }

        protected override void LogResponse(WebClient.API.tutorial.powerupResponse response)
        {
            string text = string.Empty;
            text += "instance_id : " + response.equip_data.instance_id + "\n";
            text += "master_id   : " + response.equip_data.master_id + "\n";
            text += "level       : " + response.equip_data.level + "\n";

            foreach(DicEvolutionCost con in response.item_info)
            {
                text += "use_item_id : " + con.master_id + "\n";
                text += "remained_num: " + con.num + "\n";
            }

			Debug.Log(text);
        }

		/// <summary>
		/// Tutorial Powerup Response
		/// </summary>
		public IPowerupResponse powerup_response
		{
			get{ return response; }
		}
    }
}
