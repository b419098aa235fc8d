/*
 * A title-screen button that, on an accepted press, plays a click sound and resets saved state
 * through GameSystem: user parameters, the version data record and the dictionary data.
 */
using UnityEngine;
using System.Collections;
using Common.UI;

namespace Title
{
    public class ClearButton : Button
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
            Debug.Log("Title.ClearButton.push");

            // base.push decides whether the press counts; the reset runs only when it returns
            // true, and that result is returned unchanged.
            bool is_ret = base.push();
            if (is_ret)
            {
                GameSystem game_system = GameSystem.instance;
                game_system.sound_ctrl.PlaySE("se_bt_0016", false);

                game_system.data_system.ClearParam();

                // VersionDataCtrl.ClearData deletes the version save file before it empties the
                // in-memory list.
                game_system.version_data_ctrl.ClearData();

                game_system.data_system.dictionary_data_system.ClearDictionary();
                
            }

            return is_ret;
        }

        IEnumerator clearCoroutine()
        {
            UtilityIO.Delete.Directory(UtilityIO.getLocalPath() + UtilityIO.getLocalPlatform(), true);
            UtilityIO.Delete.Directory(UtilityIO.getLocalPath(), true);

            yield return null;
        }
    }
}
