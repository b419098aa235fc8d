/*
 * Sends an App Store purchase receipt for server verification through the shared MenuAPIBase flow.
 * Request encodes the receipt as UTF-8 Base64 with URL-unsafe characters replaced, and passes it
 * along with the session, product and transaction ids. Failure sets is_restored_ to whether the
 * server reported error code 10030.
 */
using System;
using UnityEngine;
using _ExternalAssets.Scripts.Wrappers;
using WebClient;
using WebClient.API;
using LitJson;
using WebClient.API.Request;
using WebClient.Response;
using WebClient.Struct;
using pas = WebClient.API.shop.paymentAppStoreResponse;
using shop = WebClient.API.shop.paymentAppStoreAPI;
using System.Text;

public class paymentAppStoreAPI : MenuAPIBase<pas, shop>
{		
	public bool					is_restored_;

	public paymentAppStoreAPI()
	{
	}

    // App Store ゲーム内課金 ゲーム内課金情報を通知 、コールバック (決済情報検証API )
    public void Request(string in_session_id, string in_product_id, string in_receipt,
                        string in_transaction_id)
    {
		//通信後に取得するAPIのリクエストを立てる
		GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
		GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
		GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
		GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得
		
		Initialize();

		// base64エンコードに変更
		byte[] byteBASE = System.Text.Encoding.GetEncoding("utf-8").GetBytes(in_receipt);
		// For example, the receipt "ab?" encodes to "YWI/", which the replacements below turn into
		// "YWI-". Trailing "==" padding would become "..".
		string base64 = System.Convert.ToBase64String(byteBASE);
		
		// URLで使用不可の文字を置換
		base64 = base64.Replace("+", "_");
		base64 = base64.Replace("/", "-");
		base64 = base64.Replace("=", ".");		
		
        API_.Request(in_session_id, in_product_id, base64, in_transaction_id, 1 );
    }
	
	protected override void Success(pas res)
	{
		base.Success(res);
	}
	
	// エラー時
	protected override void Failure(WebClient.API.ErrorClass error)
	{
		// base.Failure fires on_end and on_failed first, so those listeners run before
		// is_restored_ is updated below.
		base.Failure(error);
		
		Debug.Log( "ErrorCode : " + error.code );
		
		// 処理済みの場合は購入済みとして認識
		if(error.code == "10030")
		{
			is_restored_ = true;
		}
		else
		{
			is_restored_ = false;
		}
	}
}
