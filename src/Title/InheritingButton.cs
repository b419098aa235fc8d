/*
 * A title-screen button tied to account inheritance. An accepted press plays a click sound and
 * opens the shared web view on a help detail page whose URL is built by Seven.MakeWebViewURL.
 * InheritEndCallBack sets title_ctrl's is_touch when an inheritance reports success.
 */
using UnityEngine;
using System.Collections;
using Common.UI;

namespace Title
{
    public class InheritingButton : Button
    {
        /// <summary>
        /// The label, popup prefab and TitleCtrl are inspector-assigned references that stay null
        /// unless they are set in the scene or prefab.
        /// </summary>
        [SerializeField]
        UILabel label_ = null;
        public UILabel label
        {
            get { return label_; }
        }

        [SerializeField]
        GameObject inheritance_popup_prefab_ = null;
        public GameObject inheritance_popup_prefab
        {
            get { return inheritance_popup_prefab_; }
        }

        [SerializeField]
        TitleCtrl title_ctrl_ = null;
        public TitleCtrl title_ctrl
        {
            get { return title_ctrl_; }
        }


        /// <summary>
        /// Cached in Start from GameSystem.instance; push and the callback read it, so they rely on
        /// Start having run.
        /// </summary>
        GameSystem game_system_;
        public GameSystem game_system
        {
            get { return game_system_; }
        }

        InheritancePopup inheritance_popup_;
        public InheritancePopup inheritance_popup
        {
            get { return inheritance_popup_; }
        }

        public override void Awake()
        {
            base.Awake();
        }

        public override void Start()
        {
            base.Start();

            game_system_ = GameSystem.instance;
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
                game_system_.sound_ctrl.PlaySE("se_bt_0016", false);

				WebViewSystem web_view_system = game_system_.web_view_system;
				// The URL is stored on the shared web view system before Open is called, so Open
				// shows this help page.
				web_view_system.url_ = Seven.MakeWebViewURL("help/detail/?detail_id=99");
                web_view_system.Open(true);
            }

            return is_ret;
        }

        IEnumerator stateCoroutine()
        {
            Debug.Log(this.GetType().ToString() + ".start");

            InheritSystem inherit_system = game_system_.inherit_system;
            inherit_system.inherit();
            while (true)
            {
                if (inherit_system.is_end) { break; }
                yield return null;
            }

            Debug.Log(this.GetType().ToString() + ".end");
        }

        /// <summary>
        /// Receives the inheritance outcome. A false result leaves title_ctrl's touch flag
        /// unchanged, and title_ctrl_ must be assigned for a true result.
        /// </summary>
        public void InheritEndCallBack(bool is_inherit)
        {
            //戻り値が真の場合
            if (is_inherit)
            {
                title_ctrl_.is_touch = true;
            }
        }
    }
}
