/*
 * A title-screen button that wipes downloaded resources. An accepted press starts a coroutine that
 * shows the loading indicator, locks buttons, plays a click sound and fades to black. It then
 * calls resources_system.clearAll and waits for its is_end. After a short pause it re-enables all
 * buttons and reloads the Opening scene.
 */
using UnityEngine;
using System.Collections;
using Common.UI;

namespace Title
{
    public class ResourceDataClearButton : Button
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
                StartCoroutine(clearCoroutine());
            }

            return is_ret;
        }

        IEnumerator clearCoroutine()
        {
            GameSystem game_system = GameSystem.instance;

            game_system.now_loading.play();
            
            game_system.button_system.state = ButtonState.Off;

            // The click sound plays inside the coroutine, after the indicator and the button lock,
            // rather than in push.
            game_system.sound_ctrl.PlaySE("se_bt_0016", false);

            Fade fade = game_system.fade;
            fade.fade_out(Color.black, 0);
            while (true) { if (fade.is_end) { break; } yield return null; }

            // Clearing starts only after the fade completes, so the screen is already black while
            // resources are removed.
            game_system.resources_system.clearAll();

            while (true)
            {
                if (game_system.resources_system.is_end) { break; }
                yield return null;
            }

            // A 0.1 second pause follows the clear, before input returns and the scene reloads.
            yield return new WaitForSeconds(0.1f);

            game_system.button_system.state = ButtonState.All;

            game_system.scene_ctrl.setScene("Opening", false);

            yield return null;
        }
    }
}
