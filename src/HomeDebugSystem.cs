/*
 * Starts debug requests from public bool handlers, allowing one running coroutine per action. A
 * request coroutine turns buttons Off, shows loading, sends a reused API object and polls its
 * is_end once per frame, with the two memoria actions then sending an inventory request. On
 * finishing, each clears its enumerator field and calls EndDebugApi, which restores the saved
 * button state and ends loading once the four tracked request coroutines are all idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomeDebugSystem : MonoBehaviour {
    /// <summary>
    /// Each enumerator is non-null only while its coroutine runs; the matching handler checks it to
    /// refuse a second concurrent start, and the coroutine nulls it at its own end.
    /// </summary>
    IEnumerator getAllMemoriaEnumerator_;
    IEnumerator openAllMissionEnumerator_;
    IEnumerator openAllStillEnumerator_;
    IEnumerator limitBreakMemoriaEnumerator_;
    IEnumerator purchaseEnumerator_;
    IEnumerator getUserDataEnumerator_;

	GameSystem game_system_;
    
    /// <summary>
    /// Coroutines copy the current state here only when it is not Off, so one started while buttons
    /// are already Off keeps the first saved value.
    /// </summary>
    private ButtonState start_button_state = ButtonState.Normal;
    
    /// <summary>
    /// API objects are created once and reused for every run; getAllInventoryAPI_ is sent by both
    /// memoria coroutines.
    /// </summary>
    limitBreakMemoriaAPI getLimitBreakMemoriaAPI = new limitBreakMemoriaAPI();
    getAllMemoriaAPI getAllMemoriaAPI_ = new getAllMemoriaAPI();
    getAllInventoryAPI getAllInventoryAPI_ = new getAllInventoryAPI();
    openAllMissionAPI openAllMissionAPI_ = new openAllMissionAPI();
    openAllStillAPI openAllStillAPI_ = new openAllStillAPI();
    getUserDataAPI get_user_data_API_ = new getUserDataAPI();

    void Awake()
    {
        // Cached here and used by every handler, OnDisable and the coroutines, so
        // GameSystem.instance must exist by Awake.
        game_system_ = GameSystem.instance;
    }

    void StartDebugFlag(string flag_name, System.Action<bool> call_back) {
    }

    public void Set() 
    {
    }

    void OnDisable()
    {
        // Removes all seven debug flag entries on disable, including the FPS and memory ones that
        // their handlers never remove.
        game_system_.debug_input_system.DeleteDebugFlag("[1]AllMemoria");
        game_system_.debug_input_system.DeleteDebugFlag("[2]OpenMisson");
        game_system_.debug_input_system.DeleteDebugFlag("[3]OpenStill");
        game_system_.debug_input_system.DeleteDebugFlag("[4]LimitBreakMemoria");
        game_system_.debug_input_system.DeleteDebugFlag("[5]GetUserData");
        game_system_.debug_input_system.DeleteDebugFlag("[6]FPS_ON");
        game_system_.debug_input_system.DeleteDebugFlag("[7]MEMORY_ON");
    }

    /// <summary>
    /// Removes its debug flag entry first, then starts the coroutine only if none is already
    /// running.
    /// </summary>
    public void AllMemoria(bool flag) {
        game_system_.debug_input_system.DeleteDebugFlag("[1]AllMemoria");
        if(getAllMemoriaEnumerator_ == null){
            getAllMemoriaEnumerator_ = getAllMemoriaCoroutine();
            StartCoroutine(getAllMemoriaEnumerator_);
        }
    }

    public void LimitBreakMemoria(bool flag) {
        game_system_.debug_input_system.DeleteDebugFlag("[4]LimitBreakMemoria");
        if(limitBreakMemoriaEnumerator_ == null){
            limitBreakMemoriaEnumerator_ = getLimitBreakMemoriaAPICoroutine();
            StartCoroutine(limitBreakMemoriaEnumerator_);
        }
    }

    public void OpenMisson(bool flag) {
        game_system_.debug_input_system.DeleteDebugFlag("[2]OpenMisson");
        if(openAllMissionEnumerator_ == null){
            openAllMissionEnumerator_ = openAllMissionCoroutine();
            StartCoroutine(openAllMissionEnumerator_);
        }
    }

    public void OpenStill(bool flag) {
        game_system_.debug_input_system.DeleteDebugFlag("[3]OpenStill");
        if(openAllStillEnumerator_ == null){
            openAllStillEnumerator_ = openAllStillCoroutine();
            StartCoroutine(openAllStillEnumerator_);
        }
    }

    /// <summary>
    /// Unlike the first four handlers, this one and GetUserData leave their debug flag entries in
    /// place.
    /// </summary>
    public void Purchase(bool flag) {
        if(purchaseEnumerator_ == null){
            purchaseEnumerator_ = purchaseCoroutine();
            StartCoroutine(purchaseEnumerator_);
        }
    }

    public void GetUserData(bool flag) {
        if(getUserDataEnumerator_ == null){
            getUserDataEnumerator_ = getUserDataCoroutine();
            StartCoroutine(getUserDataEnumerator_);
        }
    }

    public void FPS_ON(bool flag)
    {
        game_system_.FPS_on = flag;
    }

    public void MEMORY_ON(bool flag)
    {
        game_system_.memory_on = flag;
    }

    /// <summary>
    /// Calls authenticate, report-score and leaderboard display in that order, reporting a score of
    /// 10000.
    /// </summary>
    public void GameCenter(bool flag)
    {
        game_system_.game_center.Authenticate();
        game_system_.game_center.ReportScore(10000);
        game_system_.game_center.ShowLeaderboardUI();
    }

    void EndDebugApi()
    {
        // Overlapping requests keep loading shown until the last of these four finishes;
        // getUserData and purchase runs are not counted.
        if(openAllStillEnumerator_ == null && openAllMissionEnumerator_ == null && getAllMemoriaEnumerator_ == null && limitBreakMemoriaEnumerator_ == null) {
            game_system_.loading.end();
            game_system_.button_system.state = start_button_state;
        }
    }

    IEnumerator getAllMemoriaCoroutine()
    {
        DataSystem data_system = game_system_.data_system;
        if(game_system_.button_system.state != ButtonState.Off)
        {
            start_button_state = game_system_.button_system.state;
        }
        game_system_.button_system.state = ButtonState.Off;
        game_system_.loading.play();
        // Init resets the reused API object before the session and friend ids from the user params
        // are set and the request is sent.
        getAllMemoriaAPI_.Init();
        getAllMemoriaAPI_.session_id = data_system.user_param.session_id;
        getAllMemoriaAPI_.friend_id = data_system.user_param.friend_id;
        getAllMemoriaAPI_.Request();
        // Polls is_end once per frame with no timeout, so the coroutine waits for as long as the
        // request has not ended.
        while(true)
        {
            if(getAllMemoriaAPI_.is_end)
                break;
            yield return null;
        }
        
        // The inventory request is sent only after the memoria request has ended, with no Init or
        // id setup here.
        getAllInventoryAPI_.Request();
        while(true)
        {
            if(getAllInventoryAPI_.is_end)
                break;
            yield return null;
        }
        yield return null;

        // Cleared before EndDebugApi so this coroutine already counts as finished in its check.
        getAllMemoriaEnumerator_ = null;
        EndDebugApi();
    }

    IEnumerator getLimitBreakMemoriaAPICoroutine()
    {
        DataSystem data_system = game_system_.data_system;
        if(game_system_.button_system.state != ButtonState.Off)
        {
            start_button_state = game_system_.button_system.state;
        }
        game_system_.button_system.state = ButtonState.Off;
        game_system_.loading.play();
        getLimitBreakMemoriaAPI.Init();
        getLimitBreakMemoriaAPI.session_id = data_system.user_param.session_id;
        getLimitBreakMemoriaAPI.friend_id = data_system.user_param.friend_id;
        getLimitBreakMemoriaAPI.Request();
        while(true)
        {
            if(getLimitBreakMemoriaAPI.is_end)
                break;
            yield return null;
        }
        
        getAllInventoryAPI_.Request();
        while(true)
        {
            if(getAllInventoryAPI_.is_end)
                break;
            yield return null;
        }
        yield return null;

        limitBreakMemoriaEnumerator_ = null;
        EndDebugApi();
    }

    IEnumerator openAllMissionCoroutine()
    {
        DataSystem data_system = game_system_.data_system;
        if(game_system_.button_system.state != ButtonState.Off)
        {
            start_button_state = game_system_.button_system.state;
        }
        game_system_.button_system.state = ButtonState.Off;
        game_system_.loading.play();
        openAllMissionAPI_.Init();
        openAllMissionAPI_.session_id = data_system.user_param.session_id;
        // Only the session id is set for this request, and no inventory request follows.
        openAllMissionAPI_.Request();
        while(true)
        {
            if(openAllMissionAPI_.is_end)
                break;
            yield return null;
        }
        yield return null;

        openAllMissionEnumerator_ = null;
        EndDebugApi();
    }

    IEnumerator openAllStillCoroutine()
    {
        DataSystem data_system = game_system_.data_system;
        if(game_system_.button_system.state != ButtonState.Off)
        {
            start_button_state = game_system_.button_system.state;
        }
        game_system_.button_system.state = ButtonState.Off;
        game_system_.loading.play();
        openAllStillAPI_.Init();
        openAllStillAPI_.session_id = data_system.user_param.session_id;
        openAllStillAPI_.Request();
        while(true)
        {
            if(openAllStillAPI_.is_end)
                break;
            yield return null;
        }
        yield return null;

        openAllStillEnumerator_ = null;
        EndDebugApi();
    }

    IEnumerator purchaseCoroutine()
    {
		// Waits one frame and clears its enumerator; it touches neither buttons nor loading and
		// does not call EndDebugApi.
		yield return null;
        purchaseEnumerator_ = null;
    }

    IEnumerator getUserDataCoroutine()
    {
        Debug.Log("GetUserData");
        if(game_system_.button_system.state != ButtonState.Off)
        {
            start_button_state = game_system_.button_system.state;
        }
        game_system_.button_system.state = ButtonState.Off;
        game_system_.loading.play();
        get_user_data_API_.Request();
        while(true)
        {
            if(get_user_data_API_.is_end)
                break;
            yield return null;
        }
        yield return null;

        // EndDebugApi does not check this field, so the restore depends only on the four other
        // request coroutines being idle.
        getUserDataEnumerator_ = null;
        EndDebugApi();
    }
}
