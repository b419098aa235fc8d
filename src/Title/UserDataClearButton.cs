/*
 * A title-screen button that resets user save data. An accepted press starts a coroutine that
 * shows the loading indicator, locks buttons, plays a click sound and fades to black. It then
 * clears user parameters, three named debug flags, version data and dictionary data. After a tenth
 * of a second it re-enables buttons and reloads the Opening scene.
 */
using UnityEngine;
using System.Collections;
using Common.UI;

namespace Title
{
    public class UserDataClearButton : Button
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

            game_system.sound_ctrl.PlaySE("se_bt_0016", false);

            Fade fade = game_system.fade;
            fade.fade_out(Color.black, 0);
            // The clears below run only once the fade has finished and the screen is black.
            while (true) { if (fade.is_end) { break; } yield return null; }

            // ユーザデータ削除
            game_system.data_system.ClearParam();

            // デバッグメニューのビットフラグ削除
            game_system.debug_input_system.SetDebugFlag("[1]AllMemoria", false);
            game_system.debug_input_system.SetDebugFlag("[2]OpenMisson", false);
            game_system.debug_input_system.SetDebugFlag("[3]OpenStill", false);
            
            
            // バージョン情報削除
            game_system.version_data_ctrl.ClearData();

            // 辞書データ（メモリア/アイキャラ）情報削除
            game_system.data_system.dictionary_data_system.ClearDictionary();

            // A short pause after the clears, before input returns and the Opening scene reloads.
            yield return new WaitForSeconds(0.1f);

            game_system.button_system.state = ButtonState.All;

            GameSystem.instance.scene_ctrl.setScene("Opening", false);

            yield return null;
        }
    }
}
