/*
 * Shows intimacy rank-up popups when entering home, one result at a time, and then moves to the
 * next menu state. Start reads and clears the one-shot request flag; if it was set, it calls the
 * check API. When results come back, a single spawned popup is filled for each result in turn and
 * the coroutine waits for its close before going on. The newbie tutorial, a cleared flag or an
 * empty result list go straight to NextState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebClient.Struct;

public class HomeCheckIntimacy : MenuPrefabBase
{
    [SerializeField] private Transform  popup_prefab_;

    private PresentRankUpPopup      popup_;
    /// <summary>
    /// Set by CloseWindow, or directly when a result opens nothing. It releases the per-result wait
    /// and is cleared before the next result.
    /// </summary>
    private bool end_close;

	void Start ()
    {
        if(GameSystem.instance.tutorial_system.is_newbie_tutorial){
            NextState();
        }else{
            bool is_request = true;
            // Reads the request flag and clears it, so the check runs only once per request.
            is_request = GameSystem.instance.request_check_intimacy;
            if(GameSystem.instance.request_check_intimacy){
                GameSystem.instance.request_check_intimacy = false;
            }
            if(is_request){
                StartCoroutine(WaitAPI());
            }else{
                NextState();
            }
        }
    }

    private IEnumerator WaitAPI()
    {
        checkIntimacyAPI api = new checkIntimacyAPI();

        api.Request();

        // Polls the API every frame until it reports is_end, then waits one more frame before
        // reading the result.
        while(true){
            if(api.is_end){
                break;
            }
            yield return null;
        }
        yield return null;
        CheckData(api.result);
    }

    private void CheckData(List<IntimacyResult> result)
    {
        if(result.Count == 0){
            NextState();
        }else{
            StartCoroutine(OpenIntimacyWindow(result));
        }
    }

    private IEnumerator OpenIntimacyWindow(List<IntimacyResult> result)
    {
        var game_System = GameSystem.instance;

        PoolSystem system = game_System.pool_system;
        DictionaryDataSystem dictionary_system = game_System.data_system.dictionary_data_system;
        UserParam param = game_System.data_system.user_param;

        DictionaryDataIntimacyRank all_rank = dictionary_system.IntimacyRank;
        Transform trans = null;


        int now_rank=0;

        game_System.button_system.state = ButtonState.Popup;


        // The popup is spawned once for all results, with a vertical scale of 0 at first.
        trans = system.Spawn("Menu",popup_prefab_,Vector3.zero, Quaternion.identity, null);
        trans.SetParent(this.transform);
        trans.localPosition = Vector3.zero;
        trans.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        popup_ = trans.GetComponent<PresentRankUpPopup>();


        foreach(var data in result)
        {
            // The current rank comes from the character's feeling points. For example, rank 5 with
            // an intimacy gain of 2 passes 3 as the earlier rank.
            now_rank = all_rank.GetIntimacyRank(param.get_character_data(data.master_id).feeling_point);
            // The rank before the increase is taken as the current rank minus data.intimacy; a
            // result that fails Check opens nothing and the loop moves straight on to the next one.
            if(popup_.Check(data,(now_rank-data.intimacy), now_rank, true)){
                popup_.Open();

                popup_.close_callback += CloseWindow;
            }else{
                end_close = true;
            }
            while(true)
            {
                if(end_close){
                    break;
                }
                yield return null;
            }
            end_close = false;
        }


        // Popup input state is held for the whole sequence and set back to Normal only after the
        // last result.
        game_System.button_system.state = ButtonState.Normal;


        yield return null;
        NextState();
    }

    private void CloseWindow()
    {
        end_close = true;
    }
}
