/*
 * Button that, when the base push accepts a tap, calls PushOKButton on the ArenaPlayerDetailPopup
 * of target_.
 */
using UnityEngine;
using Common.UI;

public class ArenaDetailButton : ButtonSprite {

	[SerializeField]
	public GameObject target_;	// 情報表示パネルのオブジェクト

	public override bool push()
	{
		bool accepted = base.push();
		if(accepted == true)
		{
			ArenaPlayerDetailPopup manager = target_.GetComponent<ArenaPlayerDetailPopup>();
			manager.PushOKButton();
		}
		return accepted;
	}
}
