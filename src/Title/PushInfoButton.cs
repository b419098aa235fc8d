/*
 * A title-screen button that sends a test push notification after confirmation. An accepted press
 * opens a Select popup whose body text names the push account chosen by Utility.GetPushType. OK
 * closes the popup and sends a push with two fixed strings through push_info; Cancel only closes
 * it.
 */
using System.Collections;
using Common.UI;
using UnityEngine;

namespace Title
{
    public class PushInfoButton : Button
    {
        GameSystem game_system_;
        /// <summary>
        /// Both references are cached in Start; the popup coroutine and its callbacks use them.
        /// </summary>
        PopupSystem popup_system_;

        public override void Awake()
        {
            base.Awake();
        }

        public override void Start()
        {
            base.Start();

            game_system_ = GameSystem.instance;
            popup_system_ = game_system_.popup_system;
        }

        public override void Update()
        {
            base.Update();
        }

        public override bool push()
        {
            Debug.Log("Title.PushInfoButton.push");

            bool is_ret = base.push();
            if (is_ret) { StartCoroutine(popupCoroutine()); }

            return is_ret;
        }

        IEnumerator popupCoroutine()
        {
            {
                PopupParam param = new PopupParam();
                param.popup_mode_ = PopupMode.Error;

                param.header_fixed_text_ = "プッシュ通知配信";

                // Types 0 and 1 each pick their own account label. Any other value, including a
                // negative one, falls through to the last label.
                int push_type = Utility.GetPushType();

                if (push_type == 0)
                {
                    param.popup_fixed_text_ = "｢JALNEVEL｣アカウントでプッシュ通知配信";
                }
                else if (push_type == 1)
                {
                    param.popup_fixed_text_ = "｢ZalteVik Dev｣アカウントでプッシュ通知配信";
                }
                else
                {
                    param.popup_fixed_text_ = "｢ZalteVik Prod｣アカウントでプッシュ通知配信";
                }

                // This overwrites the Error mode set above, so the popup shows as a Select dialog.
                param.popup_mode_ = PopupMode.Select;
                param.ok_call_back_ = OKPopup;
                param.no_call_back_ = CancelPopup;
                param.end_animation_call_back_ = ClosePopup;
                popup_system_.param_ = param;
                popup_system_.OpenWindow();
            }
            yield return null;
        }

        public void OKPopup()
        {
            popup_system_.Close();

            game_system_.push_info.SendPush("Hello","Girls Tribe");
        }

        public void CancelPopup()
        {
            popup_system_.Close();
        }

        /// <summary>
        /// Assigned as the end-of-animation callback; nothing has to happen after this popup
        /// closes.
        /// </summary>
        public void ClosePopup()
        {
        }
    }
}
