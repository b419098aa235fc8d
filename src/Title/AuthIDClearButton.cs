/*
 * A title-screen button that, when the base Button accepts a press, plays a click sound and
 * deletes a fixed-name auth-id key file from the folder given by Seven.GetAuthIdFilePath.
 */
using UnityEngine;
using Common.UI;

namespace Title
{
    public class AuthIDClearButton : Button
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

            // The deletion runs only when base.push returns true, and that same result is passed
            // back to the caller.
            bool is_ret = base.push();
            if (is_ret)
            {
                GameSystem game_system = GameSystem.instance;
                game_system.sound_ctrl.PlaySE("se_bt_0016", false);

                // The folder path and file name are joined by plain concatenation, so the path
                // must already end with a separator.
                string path = Seven.GetAuthIdFilePath();
                string name = "jp.zaltevik.girlstribe.key.auth";
                UtilityIO.Delete.File(path + name);
            }

            return is_ret;
        }
    }
}
