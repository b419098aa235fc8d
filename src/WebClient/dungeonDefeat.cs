/*
 * Reports a dungeon defeat to dungeon/dungeon_defeat, posting the session id and the remaining HP.
 * The request object only carries the two strings. The dungeonDefeat job turns them into POST
 * fields and takes its encryption key and VI values from GameSystem's user_param.
 * dungeonDefeatAPI.Request ties the pieces together, and on success the parsed
 * dungeonDefeatResponse reaches the success delegate after update.
 */
using UnityEngine;
using System.Net;

using WebClient.Struct;


namespace WebClient {
namespace API {
namespace dungeon {
	public class dungeonDefeatRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		/// <summary>
		/// 全体の残りHP
		/// </summary>
		public string remain_hp;
		/// <summary>
		/// remain_hp is held as a string, so the caller formats the HP value, and it is posted
		/// unchanged.
		/// </summary>
		public dungeonDefeatRequest(
			string session_id, 
			string remain_hp
		)
		{
			this.session_id = session_id;
			this.remain_hp = remain_hp;
		}
	}

	public class dungeonDefeatResponse : ApiStructBase
	{
		public int result;
	}
}
}
}
namespace WebClient {
namespace API {
namespace dungeon {
				
	/// <summary>
	/// ダンジョン敗北
	/// </summary>
	public class dungeonDefeat: ApiRequestBase
	{
				
		public delegate void DelegateDungeonDefeat( dungeonDefeatResponse res , ErrorClass error );
		DelegateDungeonDefeat del_success;
		
		
		protected string requestPath = "dungeon/dungeon_defeat";
		public override string Path { get { return requestPath; } }
		
		public dungeonDefeat( dungeonDefeatRequest req, DelegateDungeonDefeat func, DelegateFailure failure, DelegateTimeOut time_out )
		:base(failure,time_out)

		{

			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("remain_hp", req.remain_hp);

			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			this.del_success = func;
		}
		
		/// <summary>
		/// Runs base.Success before reading json, then calls update on the parsed response before
		/// the success delegate receives it along with the inherited error.
		/// </summary>
		public override void Success( WWW www_ )
		{
			base.Success( www_ );
           	dungeonDefeatResponse resultResponse = ParseResponse<dungeonDefeatResponse>( json );

			resultResponse.update();
			
			del_success( resultResponse , error );
		}

		/// <summary>
		/// Re-parses json on each call and skips update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<dungeonDefeatResponse>( json );
		}
	};
	
	public class dungeonDefeatAPI : AppAPIRequest<dungeonDefeatResponse>
	{
		public dungeonDefeatAPI(){}
		
		/// <summary>
		/// このclassのメインのaccessor 
		/// if you want to use API, call here!
		/// </summary>
				public void Request( 
						string session_id
					, string remain_hp
            			)
        {
			this.Request<dungeonDefeat>(
				new dungeonDefeat(new dungeonDefeatRequest(
								session_id
										,remain_hp
						)
						, new dungeonDefeat.DelegateDungeonDefeat(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
	)
			);
		}
	}
}
}
}
