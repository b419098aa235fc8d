/*
 * Runs once when the tutorial scene starts and always ends by switching to the "Empty" scene. At
 * the ask-preload-02 flag it shows a select popup. Accepting advances the flag before switching,
 * and declining switches right away. At any other flag it starts the fade-out and switches once
 * the fade ends.
 */
using UnityEngine;
using System.Collections;

namespace Tutorial
{
    public class TutorialScene : MonoBehaviour
    {
        private TutorialSystem tutorial_system { get { return GameSystem.instance.tutorial_system; } }
        private UserParam user_param { get { return GameSystem.instance.data_system.user_param; } }

        void Start()
        {
            if (tutorial_system.newbie_tutorial_flag == GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_ASK_PRELOAD_02)
            {
                AskPreload02();
            }
            else
            {
                StartCoroutine(WaitAnimationExit());
            }
        }

        IEnumerator WaitAnimationExit()
        {
            // The fade effect is shared through GameSystem; setting is_out starts the fade, and
            // is_end is polled once per frame.
            FadeEffect mission_end_animation = GameSystem.instance.fade_effect_ctrl.fade_effect;
            mission_end_animation.is_out = true;
            while (!mission_end_animation.is_end)
            {
                yield return null;
            }
            GameSystem.instance.scene_ctrl.setScene("Empty");
        }

        /// <summary>
        /// The switch waits for the whole flag-advance coroutine, including any re-login it
        /// performs, so the "Empty" scene sees the updated flag.
        /// </summary>
        IEnumerator FlagMoveNext(GameDefine.TUTORIAL_FLAG next)
        {
            yield return StartCoroutine(tutorial_system.FlagMoveNext(next));
            GameSystem.instance.scene_ctrl.setScene("Empty");
        }

        void AskPreload02()
        {
            var pop_sys = GameSystem.instance.popup_system;
            PopupParam param = new PopupParam();
            param.header_text_key_ = "tutorial_ask_preload_all";
            param.popup_text_key_ = "tutorial_ask_preload_all_body";
            param.popup_mode_ = PopupMode.Select;
            // Both buttons first close the popup and act in its close callback, so the scene
            // changes only after the window is gone.
            param.ok_call_back_ = () => {
                pop_sys.Close(() => StartCoroutine(FlagMoveNext(GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_PRELOAD_02)));
            };
            param.no_call_back_ = () => {
                pop_sys.Close(() => { GameSystem.instance.scene_ctrl.setScene("Empty"); });
            };
            pop_sys.param_ = param;
            pop_sys.OpenWindow();
        }
    }
}
