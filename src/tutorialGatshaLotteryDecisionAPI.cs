/*
 * Confirms the tutorial gacha draw. Success writes the response's new_still id onto the first draw
 * entry, converts the draws with ConvOldGachaLotteryData and advances the tutorial step counter by
 * one. LogResponse is overridden to log the result, the draw count and three fields of each draw
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;
using tm.Extensions;
using Tutorial;

public class tutorialGatshaLotteryDecisionAPI  : MenuAPIBase<WebClient.API.tutorial.gatshaLotteryResponse, WebClient.API.tutorial.gatshaLotteryAPI>
{
    public void Request()
    {
        /// 情報登録予約
        GameSystem.instance.request_check_intimacy      = true;
        GameSystem.instance.request_get_all_inventory   = true;
        GameSystem.instance.request_get_package_list    = true;
        GameSystem.instance.request_get_user_data       = true;

        /// 初期化
        Initialize();

        /// リクエスト実行
        API_.Request(session_id);
    }

    protected override void Success(WebClient.API.tutorial.gatshaLotteryResponse res)
    {
        base.Success(res);
        
        // Must run before the conversion below so the new still id is part of the converted data;
        // this assumes gatsha holds at least one entry.
        res.gatsha[0].get_still_id = res.new_still;
        GameSystem.instance.data_system.gacha_system.ConvOldGachaLotteryData(res.result, res.gatsha);

        TutorialSystem tutorialSystem   = GameSystem.instance.tutorial_system;

        // Each successful response advances newbie_tutorial_flag by exactly one.
        tutorialSystem.newbie_tutorial_flag++;
    }

    /// <summary>
    /// Replaces the inherited response logging with a per-entry dump of sale_item_id, first_gatsha
    /// and get_still_id.
    /// </summary>
    protected override void LogResponse(WebClient.API.tutorial.gatshaLotteryResponse response)
    {
        string log   = string.Empty;

        log += response.ToString().Blue().Large() + "\n";
        
        log += "res.result: "           + response.result + "\n";
        log += "res.gatsha.Count: "     + response.gatsha.Count + "\n";

        foreach (WebClient.Struct.GatshaData gatshaData in response.gatsha)
        {
            log += "List \n";
            log += "gatshaData.sale_item_id:      " + gatshaData.sale_item_id + "\n";
            log += "gatshaData.first_gatsha:      " + gatshaData.first_gatsha + "\n";
            log += "gatshaData.get_still_id:      " + gatshaData.get_still_id + "\n";
        }
        
		UnityEngine.Debug.Log(log);
	}
}
