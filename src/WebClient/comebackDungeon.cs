/*
 * Resumes a dungeon session through the dungeon/comeback_dungeon endpoint.
 * comebackDungeonAPI.Request wraps the session id in a comebackDungeonRequest. It then builds a
 * comebackDungeon job that posts the id with the user's api_key and api_vi as encryption settings,
 * and passes the job to the inherited Request. On success the reply json becomes a
 * comebackDungeonResponse, update is called on it, and it is handed to the delegate given at
 * construction.
 */
using UnityEngine;
using System.Net;
using System.Collections.Generic;

using WebClient.Struct;


namespace WebClient {
namespace API {
namespace dungeon {
	public class comebackDungeonRequest
	{
		/// <summary>
		/// セッションID
		/// </summary>
		public string session_id;
		public comebackDungeonRequest(
			string session_id
		)
		{
			this.session_id = session_id;
		}
	}

	/// <summary>
	/// Reply shape for the resume call. Success and GetResponse both build it from the same
	/// inherited json text.
	/// </summary>
	public class comebackDungeonResponse : ApiStructBase
	{
		public int item;
		public List<ItemInfo> item_list;
		public ItemInfo first_clear_bonus;
		public int open_next_floor;
		public List<SummonData> summon_info;
	}
}
}
}
namespace WebClient {
namespace API {
namespace dungeon {
				
	/// <summary>
	/// ダンジョン再開
	/// </summary>
	public class comebackDungeon: ApiRequestBase
	{
				
		public delegate void DelegateComebackDungeon( comebackDungeonResponse res , ErrorClass error );
		DelegateComebackDungeon del_success;
		
		
		protected string requestPath = "dungeon/comeback_dungeon";
		public override string Path { get { return requestPath; } }
		
		public comebackDungeon( comebackDungeonRequest req, DelegateComebackDungeon func, DelegateFailure failure, DelegateTimeOut time_out )
		:base(failure,time_out)

		{

			// The encryption values are read from GameSystem when the job is constructed, so a job
			// built earlier keeps the values user_param held at that moment.
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);

			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			this.del_success = func;
		}
		
		public override void Success( WWW www_ )
		{
			// base.Success runs first, so json and error are read only after it returns. update
			// runs before the callback sees the response.
			base.Success( www_ );
           	comebackDungeonResponse resultResponse = ParseResponse<comebackDungeonResponse>( json );

			resultResponse.update();
			
			del_success( resultResponse , error );
		}

		/// <summary>
		/// Parses json again on every call and, unlike Success, does not call update on the result.
		/// </summary>
		public override Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<comebackDungeonResponse>( json );
		}
	};
	
	public class comebackDungeonAPI : AppAPIRequest<comebackDungeonResponse>
	{
		public comebackDungeonAPI(){}
		
		/// <summary>
		/// このclassのメインのaccessor 
		/// if you want to use API, call here!
		/// </summary>
				public void Request( 
						string session_id
            			)
        {
			this.Request<comebackDungeon>(
				new comebackDungeon(new comebackDungeonRequest(
								session_id
						)
						, new comebackDungeon.DelegateComebackDungeon(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
	)
			);
		}
	}
}
}
}
