/*
 * Shows a popup squashed to zero height, opens it, and waits in a coroutine until its opening
 * animation ends. When OK is pressed, it plays a sound, closes the popup and, once closing
 * finishes, moves the menu state machine on with "Ok".
 */
using UnityEngine;
using System.Collections;

public class ArenaResultPopup : PopupBase
{
	[SerializeField]
	private MenuPrefabBase menu_base_;

	public void Start()
	{
		transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		
		Open ();
		
		//オープン演出
		StartCoroutine (Opened());
	}
	
	private IEnumerator Opened()
	{
		while (true)
		{
			if (_animation.isEnd())
				break;
			
			yield return null;
		}
		
		yield return null;
	}

	public void PushOk()
	{
		GameSystem.instance.sound_ctrl.PlaySE ("se_co_0001", false);
		Close (OkButtonCallBack);
	}
	
	private void OkButtonCallBack(){
		menu_base_.NextState("Ok");
	}

	public void SetIcon(System.Collections.Generic.List<int> in_item_id)
	{

	}
}
