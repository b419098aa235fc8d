/*
 * Sends a Google Play purchase receipt for server verification through the shared MenuAPIBase
 * flow. Request encodes the receipt as UTF-8 Base64 with URL-unsafe characters replaced, and
 * passes it with the session and developer payload. The nested classes give a typed shape to the
 * receipt, whose Payload holds a json part and a signature. is_restored_ is cleared on success,
 * and on failure it is set only for error code 10030.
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
using pgp = WebClient.API.shop.paymentGooglePlayResponse;
using shop = WebClient.API.shop.paymentGooglePlayAPI;
using System.Text;

public class paymentGooglePlayAPI : MenuAPIBase<pgp, shop>
{
	// ReceiptData.Payload.jsonが入れ子状態のjson文字列のため、
	// ReceiptData.Payloadにjsonを格納する別クラスを作成している
	public class jsonData
	{
		/// <summary>
		/// Every field starts as an empty string or zero, so a new instance never holds a null
		/// field.
		/// </summary>
		public string 		orderId			=	string.Empty;
		public string		packageName		=	string.Empty;
		public string		productId		=	string.Empty;
		public string		purchaseToken	=	string.Empty;
		public long		purchaseTime		=	0;
		public int			purchaseState	=	0;
	}
	
	// ReceiptData.Payload.jsonが入れ子状態のjson文字列のため、
	// ReceiptData.Payloadにjsonを格納する別クラスを作成している
	public class PayloadData
	{
		public jsonData 	json		=	new jsonData();
		public string		signature	=	string.Empty;
	}
	
	// 上記jsonクラスとPayloadクラスを使用し、
	// 「レシート引継ぎ申請」と「購入申請」（ゲーム決済情報検証API）内のreceiptで使用する文字列を生成
	public class ReceiptData
	{
		public PayloadData	Payload			=	new PayloadData();
		public string		Store			=	string.Empty;
		public string		TransactionID	=	string.Empty;
	}
	
	public bool					is_restored_;

	public paymentGooglePlayAPI()
	{
	}

    // Google Play ゲーム内課金 ゲーム内課金情報を通知 、コールバック (決済情報検証API )
    public void Request(string in_session_id, string in_developer_payload, string in_receipt)
    {
		//通信後に取得するAPIのリクエストを立てる
		GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
		GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
		GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
		GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得
		
		Initialize();

		// base64エンコードに変更
		byte[] byteBASE = System.Text.Encoding.GetEncoding("utf-8").GetBytes(in_receipt);
		// Uses the same scheme as the App Store request: + becomes _, / becomes -, and = padding
		// becomes ".", so "YQ==" is sent as "YQ..".
		string base64 = System.Convert.ToBase64String(byteBASE);
		
		// URLで使用不可の文字を置換
		base64 = base64.Replace("+", "_");
		base64 = base64.Replace("/", "-");
		base64 = base64.Replace("=", ".");
		
        API_.Request(in_session_id, in_developer_payload, base64);
    }
	
	protected override void Success(pgp res)
	{
		// Listeners of on_end and on_succeeded run inside base.Success, before is_restored_ is
		// reset.
		base.Success(res);

		// 引き継ぎはfalse
		is_restored_ = false;
	}
	
	// エラー時
	protected override void Failure(WebClient.API.ErrorClass error)
	{
		// As with success, on_end and on_failed listeners run inside base.Failure, before the
		// error code is checked.
		base.Failure(error);
		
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
