/*
 * Decides the outcome of buying the selected shop item one frame after this menu prefab is
 * enabled. It reads the selection and plates from the StrategyMain scene object and the points
 * from the shared data system. It then moves to the LackPoint, BuyOver or Success state, and only
 * Success changes the plate, the points and the button state.
 */
using UnityEngine;
using System.Collections;

public class MenuStrategyShopCheck : MenuPrefabBase {
	void OnEnable () {
		StartCoroutine( Wait() );
	}

	/// <summary>倉庫チェック</summary>
	void StrategyShopCheck() {
		//情報の参照用
		GameObject main = GameObject.Find("StrategyMain");
		StrategyMain strategyMain = main.GetComponent<StrategyMain>();
		DataSystem data = GameSystem.instance.data_system;

		//倉庫状態の条件分岐
		//所持金が足りない
		if(data.user_param.run_point < strategyMain.select_item_.shop_data.price) {
			NextState("LackPoint");
		}
		//売り切れ
		else if(strategyMain.select_item_.shop_data.limit <= 0) {
			NextState("BuyOver");
		}
		//購入可能
		else {
			// item_id is used as 1-based, so item_id 3 selects shop_plate_list[2]; shop_item_list
			// below uses the same offset.
			strategyMain.shop_plate_list[strategyMain.select_item_.shop_data.item_id - 1].BuyItem(strategyMain.select_item_.shop_data.num);
			data.user_param.run_point -= strategyMain.select_item_.shop_data.price;

			//ボタン操作を有効化
			GameSystem.instance.button_system.state = ButtonState.All;

			//商品が存在するかチェック
			if(data.speedrun_system.menuGetProductListAPI) {
				//アイテムのIDをシステムにセット（ここで持たせておかないと中身が消える）
				data.speedrun_system.select_item_id = data.speedrun_system.menuGetProductListAPI.Response.shop_item_list[strategyMain.select_item_.shop_data.item_id - 1].item_id[0];
			}

			NextState("Success");
		}
	}

	IEnumerator Wait() {
		yield return null; // ここ処理が終わらなかったので一フレームで処理終わるように調整
		StrategyShopCheck();
	}
}
