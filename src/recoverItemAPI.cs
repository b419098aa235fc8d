/*
 * Requests recovery for a sale item id and, on success, merges the returned item, memoria and
 * summon changes into the user data. The LogSelector attribute makes the base class's
 * attribute-driven response logging apply to this type.
 */
using System.Net;

using UnityEngine;
using WebClient.API;

using recoverItemResponse	= WebClient.API.shop.recoverItemResponse;
using recover				= WebClient.API.shop.recoverItemAPI;

// API
[LogSelector(false)]
public class recoverItemAPI : MenuAPIBase<recoverItemResponse, recover> {
	public recoverItemAPI()
	{
	}

    public void Request(int sale_item_id_)
    {
        LogOnRequest("sale_item_id : " + sale_item_id_.ToString());

        //通信後に取得するAPIのリクエストを立てる
        game_system.request_check_intimacy	   = true;			// 絆確認
        game_system.request_get_all_inventory	= true;			// 全所持品取得
        game_system.request_get_package_list	 = true;			// パッケージリスト取得
        game_system.request_get_user_data		  = true;			// ユーザー取得

        Initialize();
        API_.Request(session_id, sale_item_id_);
    }
	
	protected override void Success(WebClient.API.shop.recoverItemResponse response)
	{
		// The user lists are updated before base.Success, so on_end and on_succeeded listeners
		// already see the new items, memoria and summons.
		var user_param = GameSystem.instance.data_system.user_param;

		user_param.UpdateItemList(response.diff_item);
		user_param.UpdateEquipList(response.add_memoria);
		user_param.UpdateSummonsList(response.add_summon);

		base.Success(response);
		
	}
}
