/*
 * Sends a recipe id list, held as one string, for a session to user/exchange_from_recipe and
 * passes the integer result back through a callback. exchangeFromRecipeAPI.Request builds the
 * request and queues an exchangeFromRecipe job wired to the wrapper's Success, Failure and
 * TimeOut. The job posts both fields and assigns the key and IV from user_param. On success it
 * parses json into exchangeFromRecipeResponse, calls update and invokes the stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class exchangeFromRecipeRequest
	{
		public string session_id;
		/// <summary>
		/// The list travels as a single string and is posted as is; nothing here splits, joins or
		/// checks it, so the caller must build it in the form the server reads.
		/// </summary>
		public string recipe_id_list;

		public exchangeFromRecipeRequest(string session_id, string recipe_id_list)
		{
			this.session_id = session_id;
			this.recipe_id_list = recipe_id_list;
		}
	}

	public class exchangeFromRecipeResponse : ApiStructBase
	{
		public int result;
	}

	public class exchangeFromRecipe : ApiRequestBase
	{
		public delegate void DelegateExchangeFromRecipe( exchangeFromRecipeResponse res, ErrorClass error);

		protected string requestPath = "user/exchange_from_recipe";

		private DelegateExchangeFromRecipe del_success;

		public exchangeFromRecipe(exchangeFromRecipeRequest req, DelegateExchangeFromRecipe func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("session_id",req.session_id);

			param.addPostParam("recipe_id_list",req.recipe_id_list);
			
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			exchangeFromRecipeResponse response = ParseResponse<exchangeFromRecipeResponse>(json);

			response.update();

			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<exchangeFromRecipeResponse>(json);
		}

	}

	public class exchangeFromRecipeAPI : AppAPIRequest<exchangeFromRecipeResponse> 
	{
		public exchangeFromRecipeAPI() {}

		public void Request(string session_id,string recipe_id_list)
		{
			Request<exchangeFromRecipe>(new exchangeFromRecipe(new exchangeFromRecipeRequest(session_id,recipe_id_list),Success,Failure,TimeOut));
		}

	}
}
