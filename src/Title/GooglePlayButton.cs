/*
 * A title-screen button that starts Google sign-in on an accepted press. Its coroutine locks all
 * buttons and shows a loading indicator, then calls GoogleSignIn and polls is_sign_in_end once per
 * frame. When sign-in ends, it hides the indicator and returns the buttons to Normal.
 */
using UnityEngine;
using System.Collections;
using Common.UI;

namespace Title
{
    public class GooglePlayButton : Button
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
            Debug.Log("Title.GooglePlayButton.push");

            bool is_ret = base.push();
            if (is_ret)
            {
                GameSystem game_system = GameSystem.instance;
                game_system.sound_ctrl.PlaySE("se_bt_0016", false);

                StartCoroutine(GooglePlayCoroutine());
            }

            return is_ret;
        }

        IEnumerator GooglePlayCoroutine()
        {
            GameSystem game_system = GameSystem.instance;

            game_system.button_system.state = ButtonState.Off;
            game_system.loading.play();

            GooglePlaySystem google_play_system = game_system.google_play_system;
            google_play_system.GoogleSignIn();
            // Waits for the sign-in system to report that it has finished, whatever the outcome;
            // the result itself is not checked here.
            while (true)
            {
                if (google_play_system.is_sign_in_end) { break; }
                yield return null;
            }

            yield return null;
            
            // The indicator is hidden and input restored one frame after sign-in ends.
            game_system.loading.end();
            game_system.button_system.state = ButtonState.Normal;

            yield return null;
        }
    }
}
