/*
 * Performs one gacha pull: the coroutine reads the selected button's price data, sends the pull
 * request (or the tutorial decision request during the newbie tutorial), and polls each frame
 * until the request ends or lottery_fail is set. On failure it clears the flag and moves to
 * "Failed"; otherwise it waits for the gacha sound effects to load, deducts the price from the
 * local user data, and moves to "Success".
 */
using System.Collections;
using UnityEngine;

public class MenuGachaLotteryConnect : MenuPrefabBase 
{
	private GachaSystem gacha_system = null;

	private MenuGachaMain main_ = null;

	public override void Init ()
	{
		GameObject gacha_main_obj = GameObject.Find("MenuGachaMain");
		main_ = gacha_main_obj.GetComponent<MenuGachaMain>();
		gacha_system = GameSystem.instance.data_system.gacha_system;

		// Cleared at the start so a failure left over from an earlier pull does not end this one
		// at once.
		gacha_system.lottery_fail = false;
		main_.PlayLoadingAnim(true);

		StartCoroutine(ListCoroutine());
	}


	/// <summary>
	/// Fills dummy lottery data sized by the selected button's item count, without sending any
	/// request.
	/// </summary>
	private IEnumerator DummyCoroutine()
	{
		int index = gacha_system.select_button_id;
		int pull_count = gacha_system.select_data.button_param_[index].get_item_num_;

		gacha_system.DummyGachaLotteryData (pull_count);
		yield return null;
	}


	private IEnumerator ListCoroutine()
	{
		int index = gacha_system.select_button_id;
		int schedule_id = gacha_system.select_data.lottery_id_;
		// This count is replaced by 1 before the request.
		int pull_count = gacha_system.select_data.button_param_[index].get_item_num_;
		int price_type = gacha_system.select_data.button_param_[index].price_type_;
		int price_cost = gacha_system.select_data.button_param_[index].price_cost_;
		int price_id = gacha_system.select_data.button_param_[index].price_id_;
		//1回ガチャ
		pull_count = 1;
		I_APICommon lotteryAPI_ = null;

		if ( GameSystem.instance.tutorial_system.is_newbie_tutorial == false )
		{
			var api = new gatshaPullAPI();
			api.Request(schedule_id, pull_count, price_id);
			lotteryAPI_ = api;
		}
		else
		{
			//ダミーのレスポンスで初回ガチャをシミュレートする
			var api = new tutorialGatshaLotteryDecisionAPI();
			api.Request();
			lotteryAPI_ = api;
		}

		while (true)
		{
			if ( lotteryAPI_.is_end == true )
			{
				break;
			}
			if ( gacha_system.lottery_fail == true )
			{
				break;
			}
			yield return null;
		}
		if ( lotteryAPI_.is_error == true || gacha_system.lottery_fail )
		{
			main_.StopLoadingAnim(true);
			gacha_system.lottery_fail = false;
			NextState("Failed");
			yield break;
		}

		//SEのロードだけはまつ
		bool se_load = false;
		GameSystem.instance.sound_ctrl.SoundDataLoadList("se/", "sound_gacha", () => {se_load = true;});
		while (se_load == false)
		{
			yield return null;
		}

		main_.StopLoadingAnim(true);

		//所持ジェム数など
        DataSystem data_system = GameSystem.instance.data_system;
        
		//ジェム・チップ情報更新
		int l_cost = price_cost;

		if ( price_type == 1 )
		{
			// Paid gems go first: with cost 300, 100 paid and 500 free, paid drops to 0 and free
			// drops to 300.
			int l_reduce = 0;
			
			//有料から優先的に減らして
			if ( l_cost > data_system.user_param.pay_gem )
			{
				//全て所有していないと思われるので、所有していないものは無視して全部消す
				l_reduce = data_system.user_param.pay_gem;
			}
			else
			{
				l_reduce = l_cost;
			}

			data_system.user_param.pay_gem -= l_cost;
			if (data_system.user_param.pay_gem < 0)
			{
				data_system.user_param.pay_gem = 0;
			}

			//無料から引いていく
			l_cost -= l_reduce;
			data_system.user_param.free_gem -= l_cost;
			if (data_system.user_param.free_gem < 0)
			{
				data_system.user_param.free_gem = 0;
			}

			// The item entries with these ids mirror the free, paid and summed gem counts.
			data_system.user_param.get_item_data(70100001).item_count = data_system.user_param.free_gem;
			data_system.user_param.get_item_data(70100002).item_count = data_system.user_param.pay_gem;
			data_system.user_param.get_item_data(70100003).item_count = data_system.user_param.free_gem + data_system.user_param.pay_gem;

		}
		else if (price_type == 6)
		{
			// Price type 6 takes the cost from the matching item's count; other price types change
			// no local count.
			data_system.user_param.item_list.Find((s_) => {return s_.id == 70600001; }).item_count -= l_cost;
		}
		NextState("Success");
		yield return null;
	}
}
