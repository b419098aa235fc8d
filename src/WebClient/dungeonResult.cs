/*
 * Sends the outcome of a dungeon step to dungeon/dungeon_result and receives the next floor data,
 * experience, rank change and items. A dungeonResultRequest holds four strings. The dungeonResult
 * job posts each one under its field name and uses the user's api_key and api_vi as encryption
 * settings. The job takes its success, failure and timeout delegates directly in its constructor.
 */
using UnityEngine;
using System.Net;
using System.Collections.Generic;

using WebClient.Struct;


namespace WebClient {
namespace API {
namespace dungeon {
	public class dungeonResultRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		/// <summary>
		/// mission_action DUNGEON_ACTION ラストの結果(enemy, battle, treasure, rest, mist, event, strange)
		/// </summary>
		public string mission_action;
		/// <summary>
		/// 全体の残りHP
		/// </summary>
		public string remain_hp;
		/// <summary>
		/// 現在の絆ゲージ
		/// </summary>
		public string kizuna_gauge;
		/// <summary>
		/// All four values are strings, including remain_hp and kizuna_gauge, so any numbers are
		/// formatted by the caller before they reach the POST body.
		/// </summary>
		public dungeonResultRequest(
			string session_id, 
			string mission_action, 
			string remain_hp, 
			string kizuna_gauge
		)
		{
			this.session_id = session_id;
			this.mission_action = mission_action;
			this.remain_hp = remain_hp;
			this.kizuna_gauge = kizuna_gauge;
		}
	}

	/// <summary>
	/// Filled when Success or GetResponse parses json. next_floor_data and item_list are object
	/// references; the other three members are ints.
	/// </summary>
	public class dungeonResultResponse : ApiStructBase
	{
		public FloorData next_floor_data;
		public int exp;
		public int total_exp;
		public int rank_up;
		public List<ItemInfo> item_list;
	}
}
}
}
namespace WebClient {
namespace API {
namespace dungeon {
				
	/// <summary>
	/// ダンジョン結果
	/// </summary>
	public class dungeonResult: ApiRequestBase
	{
				
		public delegate void DelegateDungeonResult( dungeonResultResponse res , ErrorClass error );
		DelegateDungeonResult del_success;
		
		
		protected string requestPath = "dungeon/dungeon_result";
		public override string Path { get { return requestPath; } }
		
		public dungeonResult( dungeonResultRequest req, DelegateDungeonResult func, DelegateFailure failure, DelegateTimeOut time_out )
		:base(failure,time_out)

		{

			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("mission_action", req.mission_action);
			param.addPostParam("remain_hp", req.remain_hp);
			param.addPostParam("kizuna_gauge", req.kizuna_gauge);

			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		/// <summary>
		/// After base.Success, json is parsed and updated, and the delegate receives the response
		/// together with the inherited error.
		/// </summary>
		public override void Success( WWW www_ )
		{
			base.Success( www_ );
			dungeonResultResponse resultResponse = ParseResponse<dungeonResultResponse>( json );

			resultResponse.update();
			
			del_success( resultResponse , error );
		}

		/// <summary>
		/// Parses json anew each call and does not call update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<dungeonResultResponse>( json );
		}
	};
}
}
}
