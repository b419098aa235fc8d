/*
 * Adds the game's handling of server error commands on top of APIRequest<RES>. Most Command
 * overrides show a window through GameSystem's popup_system. Restart, maintenance and resource
 * errors open a window whose OK returns to the title. An update error first offers the store page.
 * A retry error lets the user resend or give up, and other commands are only logged. GoTitle
 * either defers to go_title_delegate or fades out and resets to the Init scene.
 */
using System;
using WebClient.Struct;

namespace WebClient
{
    public abstract class AppAPIRequest<RES> : APIRequest<RES> where RES : ApiStructBase
    {
        /// <summary>
        /// When set, this is called in place of the built-in fade-and-reset in GoTitle, not in
        /// addition to it.
        /// </summary>
        public Action go_title_delegate;
        protected AppAPIRequest()
            : base()
        {
        }

        protected override void CommandRestart(WebClient.API.ErrorClass in_error)
        {
            UnityEngine.Debug.Log("タイトルもどーる！");
            OpenRestartWindow("common_go_title", in_error.message);
        }
        protected override void CommandMaintenance(WebClient.API.ErrorClass in_error)
        {
            UnityEngine.Debug.LogError("メンテナンスだよー！");
            UnityEngine.Debug.Log(in_error.message);
            // Once the message is logged, maintenance is handled exactly like a restart.
            CommandRestart(in_error);
        }
        protected override void CommandUpdate(WebClient.API.ErrorClass in_error)
        {
            UnityEngine.Debug.LogWarning("あぷりのあっぷでーとがありますよん");
            var popup = GameSystem.instance.popup_system;
            // The update window opens only if no popup is open. CommandRestart still runs
            // afterwards in every case, and its own window likewise opens only if popup_system
            // reports none open at that moment.
            if(!popup.is_popup_open)
            {
                var pop = new PopupParam();
                pop.popup_mode_ = PopupMode.Normal;
                pop.header_text_key_ = "common_go_title";
                pop.popup_fixed_text_ = in_error.message;
                pop.ok_call_back_ = () => {
                    popup.Close(OpenURL);
                };
                popup.param_ = pop;
                popup.OpenWindow();
            }
            CommandRestart(in_error);
        }

        /// <summary>
        /// Reached from the update window's OK after the popup closes. It opens a fixed store page
        /// and then returns to the title.
        /// </summary>
        private void OpenURL()
        {
            var url = string.Empty;
            url = "https://play.google.com/store/apps/details?id=jp.zaltevik.girlstribe";
            UnityEngine.Application.OpenURL(url);
            GoTitle();
        }

        protected override void CommandRetry(WebClient.API.ErrorClass in_error)
        {
            UnityEngine.Debug.Log(in_error.code + " : " + in_error.message + " : " + in_error.command);
            var popup = GameSystem.instance.popup_system;
            var pop = new PopupParam();
            pop.popup_mode_ = PopupMode.ErrorSelect;
            pop.header_text_key_ = "common_API_failed";
            pop.popup_text_key_ = "common_API_ask_retry";
            // OK resends the same request through send. No reports the call as failed by calling
            // Failure with a newly built HttpJobParam.
            pop.ok_call_back_ = () => {
                popup.Close(send);
            };
            pop.no_call_back_ = () => {
                popup.Close(() => {
                    // API通信Failureデリゲート呼び出し
                    Failure(new HttpJobParam(string.Empty, null, 5, 10000));
                });
            };
            popup.param_ = pop;
            popup.OpenWindow();
        }
        protected override void CommandResource(WebClient.API.ErrorClass in_error)
        {
            UnityEngine.Debug.Log("リソースアップデート");
            OpenRestartWindow("common_go_title", in_error.message);
        }
        protected override void CommandOther(WebClient.API.ErrorClass in_error)
        {
            UnityEngine.Debug.Log("その他こまんどー！");
        }

        public void RetryCommunication()
        {
            send();
        }

        void OpenRestartWindow(string title_key, string message)
        {
            // Skipped when a popup is already open, so a second error does not stack another
            // window.
            var popup = GameSystem.instance.popup_system;
            if(!popup.is_popup_open)
            {
                var pop = new PopupParam();
                pop.popup_mode_ = PopupMode.Normal;
                pop.header_text_key_ = title_key;
                pop.popup_fixed_text_ = message;
                pop.ok_call_back_ = () => {
                    popup.Close(GoTitle);
                };
                popup.param_ = pop;
                popup.OpenWindow();
            }
        }

        void GoTitle()
        {
            if(go_title_delegate != null)
            {
                go_title_delegate();
                return;
            }
            // The title reset is queued as the fade's end action. It switches to the Init scene,
            // despawns everything except popups, and then clears end_action so it does not run
            // again.
            Fade.instance.end_action = () => {
                var game = GameSystem.instance;
                game.scene_ctrl.setScene("Init", true);
                game.pool_system.DespawnAllWithoutPopup();
                UnityEngine.Debug.LogWarning("タイトルもどれーぬ！！！！");
                Fade.instance.end_action = null;
            };
            Fade.instance.fade_out(0);
            Fade.instance.WaitAndExecution();
        }
    }
}
