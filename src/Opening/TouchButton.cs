/*
 * A Button subclass that logs each press and latches is_push to true once the base push accepts
 * it. The flag stays set until something clears it through the is_push setter.
 */
using UnityEngine;
using Common.UI;

namespace Opening
{
	public class TouchButton : Common.UI.Button {

		bool is_push_ = false;

		public bool is_push{
			set{is_push_ = value;}
			get{return is_push_;}
		}

		public override void Awake () {
			base.Awake ();


		}
		
		public override void Start () {
			base.Start ();
		}
		
		public override void Update () {
			base.Update ();
			

		}

		public override bool push()		{
			// 親クラスの処理も実行
			Debug.Log (GetType ().ToString() + ".push");

			bool bret = base.push ();

			if( bret ){

				is_push_ = true;
			}

			return bret;
		}

	}

}
