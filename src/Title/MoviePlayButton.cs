/*
 * A title-screen button that replays the opening. An accepted press plays a sound and runs a
 * coroutine. The coroutine locks buttons, clears first_move in the user parameters and saves them,
 * and fades to black. It then shows the loading indicator, re-enables all buttons and loads the
 * Opening scene.
 */
using UnityEngine;
using System.Collections;
using Common.UI;

namespace Title
{
    public class MoviePlayButton : Button
    {
        public override void Awake()
        {
            base.Awake();
        }

        public override void Start()
        {
            base.Start();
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

                StartCoroutine(stateCoroutine());
            }

            return is_ret;
        }

        IEnumerator stateCoroutine()
        {
            GameSystem game_system = GameSystem.instance;
            DataSystem data_system = game_system.data_system;

            game_system.button_system.state = ButtonState.Off;

            data_system.user_param.first_move = false;
            // The flag change is saved before the fade begins, one frame ahead of it.
            data_system.SaveParam();
            yield return null;

            Fade fade = game_system.fade;
            fade.fade_out(Color.black, 0);
            while (true) { if (fade.is_end) { break; } yield return null; }

            game_system.now_loading.play();
            
            // Buttons go back to All right before the scene change, so the Opening scene starts
            // with input enabled.
            game_system.button_system.state = ButtonState.All;

            game_system.scene_ctrl.setScene("Opening", false);
        }
    }
}
