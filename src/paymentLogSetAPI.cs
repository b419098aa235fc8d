/*
 * Notifies the server of a product id through the shared MenuAPIBase flow, using the current
 * session id. Success adds nothing to the base handling. Failure only writes a console line, after
 * the base has recorded the error and fired its events.
 */
using UnityEngine;
using System.Net;
using WebClient;
using WebClient.API;
using LitJson;
using WebClient.API.Request;
using WebClient.Response;
using WebClient.Struct;

using logset				= WebClient.API.shop.paymentLogSetAPI;
using paymentLogSetResponse	= WebClient.API.shop.paymentLogSetResponse;
// API
public class paymentLogSetAPI : MenuAPIBase<paymentLogSetResponse, logset> {
	public paymentLogSetAPI()
	{
	}

    public void Request(string in_product_id)
    {
		//通信後に取得するAPIのリクエストを立てる
		GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
		GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
		GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
		GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得
		
		Initialize();

        API_.Request(session_id, in_product_id);
    }
	
	protected override void Success(WebClient.API.shop.paymentLogSetResponse res)
	{
		base.Success(res);

	}
	
	protected override void Failure(WebClient.API.ErrorClass in_error)
	{
		base.Failure(in_error);
		
		Debug.Log("PaymentLogSetAPI Failure");
	}
}
