/*
 * A title-screen button that moves to the Loading scene. An accepted press locks buttons and fades
 * to black, passing 1000 as fade_out's second argument where the other buttons pass 0. When the
 * fade ends, it re-enables all buttons and switches scenes. No click sound is played.
 */
using UnityEngine;
using System.Collections;
using Common.UI;

namespace Title
{
    public class ResourceLoadButton : Button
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
            Debug.Log("Title.ResourcesLoadButton.push");

            bool is_ret = base.push();
            if (is_ret)
            {
                StartCoroutine(loadAllCoroutine());
            }

            return is_ret;
        }

        IEnumerator loadAllCoroutine()
        {
            GameSystem game_system = GameSystem.instance;

            game_system.button_system.state = ButtonState.Off;
            
            Fade fade = GameSystem.instance.fade;
            fade.fade_out(Color.black, 1000);
            // Polls once per frame; the button unlock and the scene change wait for the fade to
            // finish.
            while (true) { if (fade.is_end) { break; } yield return null; }

            game_system.button_system.state = ButtonState.All;

            game_system.scene_ctrl.setScene("Loading", false);
            
            yield return null;
        }
    }
}
