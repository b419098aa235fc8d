/*
 * A title-screen button whose label is set in Start to fixed Japanese text for support. An
 * accepted press plays a click sound, activates the GameObject of the inspector-assigned
 * SupportPopup and calls its Open.
 */
using UnityEngine;
using Common.UI;

namespace Title
{	
	public class SupportButton : Button
	{
		[SerializeField]
        UILabel label_ = null;

        [SerializeField]
        SupportPopup popup_ = null;		
		
        public override void Awake()
        {
            base.Awake();
        }

        public override void Start()
        {
            base.Start();
			
            label_.text = "サポート";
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
				
				// The popup object is activated first, so Open runs on an active object.
				popup_.gameObject.SetActive(true);
				popup_.Open();
			}
			
			return is_ret;
		}
	}
}
