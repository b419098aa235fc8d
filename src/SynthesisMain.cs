/*
 * Runs the synthesis scene. Start turns on the back key, loads the menu sounds and BGM and
 * registers EndSceneCoroutine for the end of the scene. Recipe ids queued by SetRecipeApiData are
 * sent as one comma-joined exchange request at scene end, unless a failure with command 3 has set
 * error_end_. EndCallBack releases the sounds and despawns everything in the "Menu" pool.
 * RecipeData holds one recipe's ids and counts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WebClient.API;
using WebClient.API.user;

/// <summary>
/// 合成のメインオブジェクト
/// </summary>
public class SynthesisMain : MenuMainBase
{
    private GameSystem game_system_;

    public int recipe_id_ = 0;

    List<string> exchange_recipe_id_list_ = new List<string>();

    public List<RecipeData> recipe_data_ = new List<RecipeData>();

    SynthesisExchangeAPI api_ = new SynthesisExchangeAPI();

    public bool error_end_ = false;

    // Use this for initialization
    protected override void Start()
    {
        game_system_ = GameSystem.instance;
        //合成の黒いボタンは最初から押せるようにする
        game_system_.button_system.back_key.enabled = true;	
		base.Start();
		// Registered after base.Start so the end-of-scene coroutine is set on the state manager.
		state_manager_.SetEndSceneCoroutine(EndSceneCoroutine);

        //BGM変更
        game_system_.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_menu_0001", true, 15.0f);

        LoadSe();
    }

    /// <summary>
    /// se読み込み
    /// </summary>
    void LoadSe()
    {
		game_system_.sound_ctrl.SoundDataLoadList("se/", "sound_menu", null);
    }

    /// <summary>
    /// se削除
    /// </summary>
    void ReleaseSe()
    {
		game_system_.sound_ctrl.SoundDataClear("sound_menu");
    }

    /// <summary>
    /// 合成ボタンを押した時にレシピのidをJSONの交換IDに当てはめて錬成する錬成する
    /// 配布レアリティを使うのでリザルトのシーンに行く前にまとめてした方がいい
    /// putしたいから一時的なListに入れる
    /// </summary>
    public void SetRecipeApiData(int recipe_id)
    {
        // Ids are queued as strings; e.g. 12 then 34 are sent as "12,34" at scene end, and
        // duplicates are kept.
        exchange_recipe_id_list_.Add(recipe_id.ToString());
    }

    /// <summary>
    /// シーンが終わる
    /// </summary>
    /// <returns></returns>
    IEnumerator EndSceneCoroutine()
    {
        //不正チェック入ってたら合成画面では処理をスルー
        if (!error_end_)
        {
            game_system_.loading.play();

            //レシピがあったら合成処理
            if (exchange_recipe_id_list_.Count != 0)
            {
                //Idを入れているListを,で区切って送る
                string exchange_recipe = string.Join(",", exchange_recipe_id_list_.ToArray());
                // The queue is cleared once joined, so the ids are not sent again.
                exchange_recipe_id_list_.Clear();

                api_.Request(exchange_recipe);

                api_.on_failed += OnFailed;
                // Polls each frame until the exchange request ends.
                while (true)
                {
                    if (api_.is_end == true)
                    {
                        break;
                    }

                    yield return null;
                }

                //終了処理
                if (api_.is_error == true)
                {
                    yield break;
                }
            }
        }
    }

    public void OnFailed(ErrorClass in_error)
    {
        // Only command 3 sets error_end_, which makes EndSceneCoroutine skip both loading and the
        // exchange request.
        if(in_error.command == 3)
        {
            error_end_ = true;
        }
    }

    protected override void EndCallBack()
    {
        ReleaseSe();
        //まとめて消す
        game_system_.pool_system.DespawnAll("Menu");
    }

}

/// <summary>
/// データベースに入ってるデータと同じデータを持つ合成システムのレシピ一つ分のデータ
/// </summary>
public class RecipeData
{
    /// <summary>
    /// SynthesisGetRecipeData copies each field one-to-one from an exchange dictionary entry.
    /// </summary>
    public int recipe_id_;
    public int material_id_;
    public int material_num_;
    public int result_id_;
    public int result_num_;
}
