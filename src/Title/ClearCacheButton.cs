/*
 * A title-screen button that asks for confirmation before clearing the cache. An accepted press
 * plays a sound and opens a Select popup. OK and Cancel each close the popup and record the choice
 * in is_clear_cache_. When the popup's closing animation ends, ClosePopup reads that flag. Only
 * after OK does the button lock input, fade to black, show the loading indicator and switch to the
 * ClearCache scene.
 */
using System.Collections;
using Common.UI;
using UnityEngine;

namespace Title
{
    public class ClearCacheButton : Button
    {
        /// <summary>
        /// Written by the popup callbacks and read when the close animation ends. It is reset each
        /// time the popup opens, so an earlier OK cannot carry over.
        /// </summary>
        bool is_clear_cache_ = false;

        PopupSystem popup_system_;

        public override void Awake()
        {
            base.Awake();
        }

        public override void Start()
        {
            base.Start();

            // Fetched in Start; the popup coroutine and all three callbacks use this cached
            // reference.
            popup_system_ = GameSystem.instance.popup_system;
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool push()
        {
            Debug.Log(this.GetType().ToString() + ".push");

            bool is_ret = base.push();
            if (is_ret)
            {
                GameSystem game_system = GameSystem.instance;
                game_system.sound_ctrl.PlaySE("se_bt_0016", false);

                StartCoroutine(popupCoroutine());
            }

            return is_ret;
        }

        IEnumerator popupCoroutine()
        {
            is_clear_cache_ = false;

            {
                PopupParam param = new PopupParam();
                param.popup_mode_ = PopupMode.Error;
                GameSystem game_system = GameSystem.instance;

                TextManager.TextData text_clear_cache_title = game_system.text_manager.GetTextData("common_clear_cache_title");
                TextManager.TextData text_clear_cache_warning = game_system.text_manager.GetTextData("common_clear_cache_warning");
                param.header_fixed_text_ = text_clear_cache_title.text;
                param.popup_fixed_text_ = text_clear_cache_warning.text;
                // The mode set to Error above is overwritten here, so the popup appears as a
                // Select dialog with OK and no callbacks.
                param.popup_mode_ = PopupMode.Select;
                param.ok_call_back_ = OKPopup;
                param.no_call_back_ = CancelPopup;
                // ClosePopup runs after the close animation, so the scene change waits until the
                // popup is gone.
                param.end_animation_call_back_ = ClosePopup;

                popup_system_.param_ = param;
                popup_system_.OpenWindow();
            }
            yield return null;
        }

        public void OKPopup()
        {
            popup_system_.Close();

            is_clear_cache_ = true;
        }

        public void CancelPopup()
        {
            popup_system_.Close();

            is_clear_cache_ = false;
        }

        public void ClosePopup()
        {
            if (is_clear_cache_)
            {
                StartCoroutine(stateCoroutine());
            }
        }

        IEnumerator stateCoroutine()
        {
            GameSystem game_system = GameSystem.instance;

            // Buttons are switched off so nothing else can be pressed during the fade and the
            // scene change.
            game_system.button_system.state = ButtonState.Off;
            
            Fade fade = game_system.fade;
            fade.fade_out(Color.black, 0);
            while (true)
            {
                if (fade.is_end) { break; }
                yield return null;
            }

            // The loading indicator starts once the screen is fully black, just before the scene
            // request.
            game_system.now_loading.play();
            
            game_system.scene_ctrl.setScene("ClearCache", false);
        }
    }
}
