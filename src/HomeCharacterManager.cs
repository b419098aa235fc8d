/*
 * Drives the home screen's character scenes: the startup sequence, the character-tap
 * conversations, the new-character introduction and the login greeting. Initialization starts
 * BeginningCharacterTopCoroutine. That coroutine loads resources and holds while the play_login_
 * or play_introduce_ flag is set; EndCharacterLogin and EndCharacterIntroduce clear those flags,
 * and then the coroutine creates the room's characters. The adv_kind_ field selects which public
 * entry points act. The shared VolumAnimation plays forward to hide the character view and
 * reverses to show it, and its tween value drives the screen texture's alpha. Coroutines hand
 * control to each other by polling camera, animation, event and fade state each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HomeCharacterManager : MonoBehaviour
{
    /// <summary>
    /// Selects which flow is active. StartCharacterLogin, StartCharacterIntroduce,
    /// EndCharacterLogin, EndCharacterIntroduce and OpenWindow each check it. If it is still non
    /// after startup, no flow ran, so the startup coroutine skips the camera-out branch.
    /// </summary>
    private enum ADV_KIND
    {
        non,
        chara_tap,
        login,
        introduce,
        load
    }

    private GameSystem      game_system_;
    private ADV_KIND        adv_kind_;


    /// <summary>
    /// Replaced, not added to, by EndCharacterIntroduce. It is invoked once and then nulled at the
    /// end of BeginningCharacterTopCoroutine.
    /// </summary>
    private System.Action   end_introduce_callback;
              /// <summary>
              /// Fired once by LoginEndCallbackWaitFadeOut and then set to null, so each subscriber
              /// has to subscribe again for the next login.
              /// </summary>
              public 
              event System.Action login_end_callback_;
              /// <summary>
              /// EndCharacterLogin appends to it with +=. It is fired and cleared after the room
              /// characters have been created.
              /// </summary>
              public 
              event System.Action all_login_end_callback_;
              /// <summary>
              /// Fired and cleared at the end of WaitIntroduceCoroutine, after the introduced
              /// character has been deleted.
              /// </summary>
              public 
              event System.Action introduce_end_callback_;
    //フィールド
    public HomeCharacterArrangement character_arrangement_;

    public Transform anchor_top_left_;
    public Transform anchor_bottom_;

    [SerializeField]
    private GameObject message_window_;
    [SerializeField] private UITexture      screeen_texture_;
    private UIButtonMessage back_button_message_;
    private BoxCollider     back_button_collider_;

    [SerializeField]
    private VolumAnimation animation_;
    private MenuPrefabBase menu_base_;


    private HomeMain main_;
    private HomeCharacterControl chara_control_;
    
    private Transform window_;
    /// <summary>
    /// Holds the pending ResetWait coroutine. A new tap, ReturnHome or BackHomeAnimation can then
    /// stop it, so it does not reset the face in the middle of a later line.
    /// </summary>
    private IEnumerator reset_wait_;
    /// <summary>
    /// While true, BeginningCharacterTopCoroutine stays in its wait loop. EndCharacterIntroduce
    /// clears it.
    /// </summary>
    private bool play_introduce_;
    
    private bool play_login_;

    public bool is_adv_play{
        get{
            return is_adv_play_;
        }
    }
    private bool is_adv_play_;

    /// <summary>
    /// Counts taps since the last SetCharacterTop. pre_lot_number starts at 0, which is in no
    /// candidate list, so the first tap removes nothing.
    /// </summary>
    int touch_count = 0;
    int pre_lot_number;

    /// <summary>
    /// The tap that takes touch_count past this value, the sixth with 5, plays event 7 instead of a
    /// normal line.
    /// </summary>
    private int over_touch_count = 5;

    private LoginBonusSkipButton skip_button_;
    /// <summary>
    /// The image quality the current characters were built with. CharacterReload compares against
    /// it.
    /// </summary>
    ImageQuality quality_;

    public LoginBonusSkipButton skip_button{
        get{
            return skip_button_;
        }
    }

    public HomeMain home_main{
        get{
            return main_;
        }
    }

    //初期化
    public void Start()
    {
        game_system_ = GameSystem.instance;
    }


    /// <summary>
    /// Uses game_system_, so Start must have run first. It hooks ChangeAlpha to every tween step
    /// and starts the startup sequence.
    /// </summary>
    public void Initialization(HomeMain main)
    {
        main_ = main;

        //アニメーションコールバック追加
        animation_.OnTween += ChangeAlpha;

        quality_ = game_system_.data_system.user_param.image_quality;

        //会話の登録
        StartCoroutine(BeginningCharacterTopCoroutine());
    }



    /// <summary>
    /// スキップボタン
    /// </summary>
    [SerializeField] private Transform skip_button_prefab;
    public void SkipButtonActive(bool active)
    {
        // The skip button is spawned from the pool once, under the top-right anchor, and then
        // reused.
        if(skip_button_ == null && game_system_.pool_system != null){
            var skip_button_tr = game_system_.pool_system.Spawn("Menu",skip_button_prefab, Vector3.zero, Quaternion.identity, main_.prefab_manager_.GetAnchor(Anchor.TopRight));
            skip_button_tr.localScale = Vector3.one;
            skip_button_tr.localPosition = Vector3.zero;
            skip_button_ = skip_button_tr.GetComponent<LoginBonusSkipButton>();
        }
        // The state is set back to Normal on every call. A caller that needs Popup must set it
        // afterwards, as WaitIntroduceCoroutine does.
        skip_button_.button_obj_.state = ButtonState.Normal;

        skip_button_.gameObject.SetActive( active );
}

    /// <summary>
    /// アリーナ遷移するよ
    /// </summary>
    public void SetArenaReward()
    {
        // Passes -1 in place of a character id.
        character_arrangement_.SetAdvState(-1);
    }

    public void EndArenaReward()
    {
        character_arrangement_.ExitAdvState();
    }
    /// <summary>
    /// キャラクタートップにする
    /// </summary>
    public void SetCharacterTop(HomeCharacterControl control)
    {
        // chara_tap has to be set here, because OpenWindow ignores taps in any other kind.
        adv_kind_ = ADV_KIND.chara_tap;
        SetADVWindow();

        main_.home_room_camera.SetCharaTopCamera(true);

        chara_control_ = control; 

        // Resets the tap counter, so event 7 needs six taps on each visit.
        touch_count = 0;
        StartCoroutine(SetCharacterTopData());
    }

    public void SetCharacterIntroduce(int character_id)
    {
        main_.home_room_camera.SetCharaTopCamera(true);

        adv_kind_ = ADV_KIND.introduce;
        // The returned control is the one WaitIntroduceCoroutine waits on, animates and finally
        // deletes.
        chara_control_ = character_arrangement_.SetIntroduceState(character_id);

        animation_.resetEnd();
    }


    /// <summary>
    /// Set by the skip button's callback and polled in the WaitIntroduceCoroutine event loop.
    /// </summary>
    private bool skip=false;
    public void SkipIntroduce()
    {
        skip = true;        
    }

    public void StartCharacterLogin()
    {
        // Does nothing unless adv_kind_ is login.
        if(adv_kind_ == ADV_KIND.login){

            main_.home_room_camera.SetCharaTopCamera(true);

            AnimReverseAndCamera();
            StartCoroutine(WaitCamera(SetCharacterLoginData));
        }
    }
    public void StartCharacterIntroduce()
    {
        if(adv_kind_ == ADV_KIND.introduce)
        {
            StartCoroutine(WaitIntroduceCoroutine());
        }
    }
    public void EndCharacterIntroduce(System.Action callback)
    {
        if(adv_kind_ == ADV_KIND.introduce)
        {
            // Despawns every pooled object in the "introduce" group before the flow is marked
            // finished.
            game_system_.pool_system.DespawnAll("introduce");
            end_introduce_callback = callback;
            // Moving to load and clearing play_introduce_ releases BeginningCharacterTopCoroutine.
            // Because load is not non, that coroutine takes the camera-out branch and invokes the
            // stored callback.
            adv_kind_ = ADV_KIND.load;
            play_introduce_ = false;
        }
    }
    public void EndCharacterLogin(System.Action callback)
    {
        if(adv_kind_ == ADV_KIND.login)
        {
            //ログインキャラクター削除
            if(chara_control_ != null){
                character_arrangement_.DeleteCharacter(chara_control_);
                chara_control_ = null;
            }
            // Uses +=, so callbacks from several calls pile up until the startup coroutine fires
            // them all together.
            all_login_end_callback_ += callback;
            adv_kind_ = ADV_KIND.load;
            play_login_ = false;
        }
    }

    /// <summary>
    /// The background load and the introduction resource load run first. The character flows are
    /// shown only after the background reports bg_load_.
    /// </summary>
    private IEnumerator BeginningCharacterTopCoroutine()
    {
        is_adv_play_ = false;
        StartCoroutine(character_arrangement_.BackGroundLoadCoroutine());

        yield return StartCoroutine(IntroduceLoadCol());
        while(!character_arrangement_.bg_load_){
            yield return null;
        }
        // Only when a login or introduction is pending does the ADV window open and the camera
        // move in, with the fade-in starting straight away; otherwise EndInitializeCharacter waits
        // until the else branch below.
        if(play_login_ || play_introduce_){
            is_adv_play_ = true;
            SetADVWindow();
            main_.view_control.AngleReset(true);
            main_.home_room_camera.SetCameraIn();
            main_.EndInitializeCharacter();
            game_system_.fade.fade_in(0);
        }
        // Blocks until EndCharacterLogin and then EndCharacterIntroduce clear their flags.
        while(play_login_){
            yield return null;
        }
        while(play_introduce_){
            yield return null;
        }
        // Room characters are created only after every pending flow has finished, so they do not
        // load alongside the flow.
        List<int> ids = game_system_.home_resources_manager.GetUseCharacterList();
        yield return StartCoroutine(character_arrangement_.AllCreateCharacter(ids));
        // Any flow that ran leaves adv_kind_ other than non. The camera then pulls out, the view
        // reverses and the stored end callbacks are fired once each.
        if(adv_kind_ != ADV_KIND.non)
        {
            main_.home_room_camera.PlayCameraOut();

            yield return StartCoroutine(WaitCamera(AnimReverse));

            main_.view_control.AngleReset(false);

            if(all_login_end_callback_ != null){
                all_login_end_callback_();
                all_login_end_callback_ = null;
            }

            if(end_introduce_callback != null){
                end_introduce_callback();
                end_introduce_callback = null;
            }

            game_system_.button_system.state = ButtonState.Normal;
            // Restores the normal speed of 5, since WaitIntroduceCoroutine lowers it to 2.
            animation_.reverseSpeed = animation_.playSpeed = 5.0f;
        }else
        {
            // No flow ran, so the character-top camera is turned off directly and initialisation
            // is reported as finished here.
            main_.home_room_camera.SetCharaTopCamera(false);
            animation_.reverseSpeed = animation_.playSpeed = 5.0f;
            main_.EndInitializeCharacter();
        }
    }
    public bool CharacterReload()
    {
        // When the user's image quality has changed since the last build, the new value is stored
        // and every character is rebuilt. The method returns true only when a reload was started.
        if(quality_ != game_system_.data_system.user_param.image_quality){
            quality_ = game_system_.data_system.user_param.image_quality;
            StartCoroutine(CharacterReloadCoroutine());
            return true;
        }
        return false;
    }

    private IEnumerator CharacterReloadCoroutine()
    {
        // The character-top camera is kept on while all characters are despawned and created
        // again, and turned off once creation completes.
        main_.home_room_camera.SetCharaTopCamera(true);
        character_arrangement_.AllCharacterDespawn();

        // The cached character list is cleared before it is requested again.
        game_system_.home_resources_manager.CharacterListClear();
        List<int> ids = game_system_.home_resources_manager.GetUseCharacterList();
        yield return StartCoroutine(character_arrangement_.AllCreateCharacter(ids));

        main_.home_room_camera.SetCharaTopCamera(false);
    }

    private IEnumerator IntroduceLoadCol()
    {
        // Any new characters switch the startup into the introduce flow, and the startup coroutine
        // waits for that flow.
        if (game_system_.home_resources_manager.GetNewCharacterList().Count > 0)
        {
            adv_kind_ = ADV_KIND.introduce;
            play_introduce_ = true;
            yield return StartCoroutine(character_arrangement_.AllIntroduceResourcesLoad());
        }
    }

    private IEnumerator WaitIntroduceCoroutine()
    {
        // Waits until the introduced character has started and its ADV data has loaded.
        while(!chara_control_.on_start || !chara_control_.adv_load_){
            yield return null;
        }

        game_system_.button_system.state = ButtonState.Popup;
        // A slower speed of 2 is used for the introduction's show and hide animation.
        animation_.reverseSpeed = animation_.playSpeed = 2.0f;


        // Waits four frames before the view starts reversing.
        for(int i=0;i<4;++i){
            yield return null;
        }


        AnimReverseAndCamera();

        var event_ = main_.adventure_main.home_event_ctrl;

        yield return new WaitForSeconds(1.0f);

        var sound_ = game_system_.sound_ctrl;
        if(sound_.setVoiceLimit(chara_control_.character_id.ToString())){
        }
        
        // SkipButtonActive resets the button to Normal, so the callback and the Popup state are
        // set only after it.
        SkipButtonActive(true);

        skip_button_.call_back_ = SkipIntroduce;
        skip_button_.button_obj_.state = ButtonState.Popup;

        // The introduction plays event number 1.
        event_.play(1);

        yield return null;

        // Runs until the event reports is_play. Each frame the mouth animation follows whether
        // voice audio is currently audible.
        while(!event_.is_play)
        {
            // A skip clears the introduce list, closes the message and resets the face, then
            // leaves the loop early.
            if(skip){
                IntroduceEnd();
                break;
            }

            if(sound_.isVoiceVolume()){
                chara_control_.AdvCharacterMouthTalk();
            }else{
                chara_control_.AdvCharacterMouthTalkOff();
            }
            yield return null;

        }
        // Unhooks SkipIntroduce before hiding the button, so the reused button does not keep
        // calling it.
        skip_button_.call_back_ = null;

        SkipButtonActive(false);
        chara_control_.AdvCharacterReset();

        yield return new WaitForSeconds(0.5f);

        game_system_.button_system.state = ButtonState.Window;

        // Plays the view animation forward, and the loop below waits for it before the character
        // is deleted.
        AnimPlay();

        while(!animation_.isEnd()){
            yield return null;
        }


        if(chara_control_ != null){
            character_arrangement_.DeleteCharacter(chara_control_);
            chara_control_ = null;
        }

        if(introduce_end_callback_ != null){
            introduce_end_callback_();
            introduce_end_callback_ = null;
        }
    }

    /// <summary>
    /// Clears the stored introduce character list, closes message window 0 and resets the
    /// character's face.
    /// </summary>
    void IntroduceEnd(){
        game_system_.data_system.menu_system.introduce_character_id_list.Clear();
        main_.adventure_main.message_ctrl.close(0);
        chara_control_.CharacterFacialReset();

    }

    /// <summary>
    /// ログインボーナス後に呼ぶよ
    /// </summary>
    private void SetCharacterLoginData()
    {
        StartCoroutine(WaitOpneWindow());
    }

    /// <summary>
    /// After the camera has stopped, waits 0.5 s, enables window input and then runs the login
    /// greeting.
    /// </summary>
    private IEnumerator WaitOpneWindow()
    {
        yield return new WaitForSeconds(0.5f);
        game_system_.button_system.state = ButtonState.Window;
        OpenWindowLogIn();
    }

    /// <summary>
    /// キャラクタートップヘ遷移した
    /// </summary>
    private IEnumerator SetCharacterTopData()
    {

        // Waits a short delay before the speed change and the ADV state setup run.
        yield return new WaitForSeconds(0.01f);

        animation_.reverseSpeed = animation_.playSpeed = 5.0f;

        //キャラクターの表情と、合成突起
        character_arrangement_.SetAdvState(chara_control_.character_id);

        // The view is shown only once the camera has stopped and the character is rendering.
        StartCoroutine(WaitCameraAndLoad(()=>{
            // EndAnime is added on each visit and removed in ReturnHome, so only one copy stays
            // subscribed.
            animation_.EndCallback += EndAnime;
            AnimReverseAndCamera();

            // The back button's message and menu base are fetched from the prefab manager on the
            // first visit and then cached.
            if(back_button_message_ == null){
                GameObject back_button_obj = main_.prefab_manager_.GetPrefab("BackButton");
                back_button_message_ = back_button_obj.GetComponent<UIButtonMessage>();
                menu_base_ = back_button_obj.GetComponent<MenuPrefabBase>();
            }
            // UIButtonMessage calls the method named in functionName on the target, so a press of
            // the back button runs ReturnHome.
            back_button_message_.target = gameObject;
            back_button_message_.functionName= "ReturnHome";
            // Taps on characters go to OpenWindow until ReturnHome unsubscribes it.
            main_.touch_system.OnTapGameObject += OpenWindow;
            game_system_.button_system.back_key.enabled = true;

            game_system_.button_system.back_key.Push(ReturnHome);
        }));
    }


    /// <summary>
    /// アニメーション中の透過度変更
    /// </summary>
    /// <param name="alpha"></param>
    private void ChangeAlpha(float alpha)
    {
        screeen_texture_.alpha = alpha;        
    }

    /// <summary>
    /// アニメーション終了時のコールバック
    /// </summary>
    private void EndAnime()
    {
        game_system_.button_system.state = ButtonState.Window;
    }

    /// <summary>
    /// ホームヘ戻る
    /// </summary>
    private void ReturnHome()
    {
        // Acts only in Window state, so a back press during a conversation (Popup) or a transition
        // (Off) is ignored.
        if(game_system_.button_system.isButtonState(ButtonState.Window))
        {
            // Undoes each hook SetCharacterTopData added: the back key handler, the button
            // message, the tap handler and EndAnime.
            game_system_.button_system.back_key.Pop();
            if(back_button_message_ != null){
                back_button_message_.target = null;
                back_button_message_.functionName = string.Empty;
            }
            main_.touch_system.OnTapGameObject -= OpenWindow;
            animation_.EndCallback -= EndAnime;

            if(reset_wait_ != null){
                StopCoroutine(reset_wait_);
            }
            reset_wait_ = null;


            animation_.reverseSpeed = animation_.playSpeed = 5.0f;
            game_system_.sound_ctrl.PlaySE("se_co_0003", false);
            AnimPlay();

            // Builds the voice key from the id modulo 10000000 as four digits. For example
            // 10000123 gives 123, which becomes "0123" and clears "vo_home_0123", "vo_common_0123"
            // and "vo_first_0123".
            var key = (chara_control_.character_id % 10000000).ToString("D4");
            var data = "vo_home_"+key;
            game_system_.sound_ctrl.SoundDataClear(data);

            data = "vo_common_"+key;
            game_system_.sound_ctrl.SoundDataClear(data);

            data = "vo_first_"+key;
            game_system_.sound_ctrl.SoundDataClear(data);


            // Once the forward animation has finished, ReturnHomeCallBack receives "CharacterTop".
            StartCoroutine(WaitAlpha(ReturnHomeCallBack,"CharacterTop"));
            // Off blocks input until BackHomeAnimation sets the state back to Normal.
            game_system_.button_system.state = ButtonState.Off;
        }
    }

    /// <summary>
    /// 戻るボタンが押された時のコールバック
    /// </summary>
    private void  ReturnHomeCallBack(string messeage)
    {
        // menu_base_ is assigned only in SetCharacterTopData's callback, so this path depends on a
        // previous character-top visit.
        menu_base_.BackState(messeage);
        BackHomeAnimation();
    }

    /// <summary>
    /// アニメーションの終了を待つよ
    /// </summary>
    /// <param name="call_back"></param>
    /// <returns></returns>
    public IEnumerator WaitAlpha(HomeAlphaAnimationCallBack call_back,string messeage)
    {
        // Waits for the animation to finish plus one more frame, then passes the message to the
        // callback.
        while(!animation_.isEnd()){
            yield return null;
        }
        yield return null;
        call_back(messeage);
    }

    /// <summary>
    /// カメラの終了を待ってから何かするよ
    /// </summary>
    /// <param name="call_back">カメラの移動が終わってから起こしたい処理</param>
    /// <returns></returns>
    private IEnumerator WaitCameraAndLoad(System.Action call_back)
    {
        // Also waits until the character's render_active_ is set, which WaitCamera does not check.
        while(main_.home_room_camera.is_playing || !chara_control_.render_active_){
            yield return null;
        }


        yield return null;
        call_back();
    }
    /// <summary>
    /// カメラの終了を待ってから何かするよ2
    /// </summary>
    /// <param name="call_back">カメラの移動が終わってから起こしたい処理</param>
    /// <returns></returns>
    private IEnumerator WaitCamera(System.Action call_back)
    {
        // Waits until the camera move ends, plus one frame, then calls the callback.
        while(main_.home_room_camera.is_playing){
            yield return null;
        }

        yield return null;
        call_back();
    }

    /// <summary>
    /// 演出後にカメラとかUIを動かすやつ
    /// </summary>
    private void AnimReverseAndCamera()
    {
        // Turns the login-bonus camera layer on before reversing. AnimReverse turns it off
        // instead.
        main_.home_room_camera.SettingLoginBonusCameraLayer(true);
        animation_.reverse();
    }
    private void AnimReverse()
    {
        main_.home_room_camera.SettingLoginBonusCameraLayer(false);
        animation_.reverse();
        // ReverseEnd turns the character-top camera off only after this reverse has finished.
        StartCoroutine(ReverseEnd());
    }

    private IEnumerator ReverseEnd()
    {
        while(!animation_.isEnd()){
            yield return null;
        }
        yield return null;
        main_.home_room_camera.SetCharaTopCamera(false);
    }

    /// <summary>
    /// アニメーションをPlay状態にする
    /// </summary>
    public void AnimPlay()
    {
        // Any playing voice is stopped before the view hides.
        game_system_.sound_ctrl.StopVoice();
        animation_.play();
    }

    /// <summary>
    /// キャラクターが表示されていない状態に戻す
    /// </summary>
    private void BackHomeAnimation()
    {
        // Cancels a pending face reset, then resets the face immediately if a character is set.
        if(reset_wait_ != null){
            StopCoroutine(reset_wait_);
        }
        reset_wait_ = null;
        //キャラクターの表情を　ログインから戻す
        if(chara_control_ != null){
            chara_control_.CharacterFacialReset();
        }
        character_arrangement_.ExitAdvState();


        // The view reverses only after the camera has stopped, while the home UI animation and
        // Normal input start at once.
        StartCoroutine(WaitCamera(AnimReverse));

        main_.home_ui_manager.PlayAnimation();

        game_system_.button_system.state = ButtonState.Normal;
    }
    /// <summary>
    /// ログイン終了にする
    /// </summary>
    private void OpenWindowLogIn()
    {
        var event_ = main_.adventure_main.home_event_ctrl;

        if(event_.is_load){
            game_system_.button_system.state = ButtonState.Popup;
            event_.play(1);

            StartCoroutine(WaitEndLogIn());
        }else
        {
            StartCoroutine(LoginEndCallbackWaitFadeOut());
        }
    }

    /// <summary>
    /// 吹き出し登録
    /// </summary>
    /// <param name="chara_obj"></param>
    public void OpenWindow(GameObject chara_obj)
    {
        // Taps count only in chara_tap mode while input is in Window state, so taps during a line
        // (Popup) are dropped.
        if(adv_kind_ == ADV_KIND.chara_tap && game_system_.button_system.isButtonState(ButtonState.Window))
        {
            if(reset_wait_ != null){
                StopCoroutine(reset_wait_);
            }
            reset_wait_ = null;

            //タッチ位置を判定する
            HomeCharacterCollider collider = chara_obj.GetComponent<HomeCharacterCollider>();

            var event_ = main_.adventure_main.home_event_ctrl;



            // If the event is not loaded, the tap is ignored and the state stays Window.
            if( event_.is_load ){
                game_system_.button_system.state = ButtonState.Popup;

                //一定回数触れたら秘密の話
                touch_count++;
                // Builds the candidate event numbers: 7 once the count passes the limit (the count
                // then restarts), 4 to 6 for a body hit and 1 to 3 otherwise.
                List<int> lot_numbers = new List<int>();
                if(touch_count > over_touch_count){
                    lot_numbers.Add(7);
                    touch_count = 0;
                }else
                if(collider.GetBody){
                    lot_numbers.Add(4);
                    lot_numbers.Add(5);
                    lot_numbers.Add(6);
                }else
                {
                    lot_numbers.Add(1);
                    lot_numbers.Add(2);
                    lot_numbers.Add(3);
                }
                // Removes the previous pick so the same line is not played twice in a row. For
                // example, with previous 2 and a non-body tap, the choice is between 1 and 3.
                lot_numbers.Remove(pre_lot_number);
                // Random.Range with int bounds excludes the upper bound, so every remaining
                // candidate can be chosen.
                int lot = lot_numbers[Random.Range(0, lot_numbers.Count)];
                pre_lot_number = lot;
                // Cheek power is set to 0 before the chosen event plays.
                chara_control_.character_resources_manager_.SetFaceCheekPower(0f);

                event_.play(lot);
                StartCoroutine(WaitAdvEndWindow());
            }
        }
    }

    /// <summary>
    /// 吹き出し終了を待つ
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitAdvEndWindow()
    {
        var event_ = main_.adventure_main.home_event_ctrl;

        var sound_ = game_system_.sound_ctrl;

        yield return null;

        if(sound_.setVoiceLimit(chara_control_.character_id.ToString())){
        }

        // Drives the mouth from voice volume each frame until the event reports is_play.
        while(!event_.is_play){
            if(sound_.isVoiceVolume()){
                chara_control_.AdvCharacterMouthTalk();
            }else{
                chara_control_.AdvCharacterMouthTalkOff();
            }
            yield return null;
        }
        chara_control_.AdvCharacterMouthReset();
        chara_control_.AdvCharacterReset();

        // The face reset runs 0.25 s later through reset_wait_, so the next tap can cancel it.
        reset_wait_ = ResetWait();
        StartCoroutine(reset_wait_);

        // Input returns to Window state after 0.6 s, which lets OpenWindow accept the next tap.
        yield return new WaitForSeconds(0.6f);

        game_system_.button_system.state = ButtonState.Window;
    }

    /// <summary>
    /// ログイン終了
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitEndLogIn()
    {
        // Waits 0.6 s before polling, then waits until the login event reports is_play.
        yield return new WaitForSeconds(0.6f);
        var event_ = main_.adventure_main.home_event_ctrl;

        while(!event_.is_play)
        {
            yield return null;
        }


        chara_control_.AdvCharacterReset();

        yield return new WaitForSeconds(1.0f);

        game_system_.button_system.state = ButtonState.Window;

        chara_control_.CharacterFacialReset();

        // The login end callback fires only after the screen fade has finished, plus 0.1 s.
        StartCoroutine(LoginEndCallbackWaitFadeOut());
    }

    private IEnumerator LoginEndCallbackWaitFadeOut()
    {
        while(!game_system_.fade.is_end)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);

        if(login_end_callback_ != null){
            login_end_callback_();
            login_end_callback_ = null;
        }
    }

    private IEnumerator ResetWait()
    {
        yield return new WaitForSeconds(0.25f);
        chara_control_.CharacterFacialReset();
        // Clears its own handle once it has run, so later code does not try to stop a coroutine
        // that has already finished.
        reset_wait_ = null;

    }

    /// <summary>
    /// 戻るボタンの当たり判定の有効状態を変更する
    /// </summary>
    /// <param name="flag"></param>
    public void AllChangeColliderEnable(bool flag)
    {
        back_button_collider_.enabled = flag;        
    }

    /// <summary>
    /// PoolSystemからADVのwindowを取得するやつ
    /// </summary>
    public void SetADVWindow()
    {
        // The ADV message window is spawned from the pool once, placed under the bottom anchor and
        // reused by later calls.
        if(window_ == null){
            window_ = game_system_.pool_system.Spawn("Adventure", message_window_.transform, Vector3.zero, Quaternion.identity, null);
            window_.parent = anchor_bottom_;
            window_.localPosition = Vector3.zero;
            window_.localScale = Vector3.one;
        }
    }
}
