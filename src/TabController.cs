using UnityEngine;

/// <summary>
/// One tab of a tab bar: a tap on it hands its index to the tab bar's callback.
/// </summary>
public class TabController : MonoBehaviour
{
	public System.Action<int> callback_tap;		//!< タップ時 (タブ番号を渡す)

	[HideInInspector]
	public int tab_index_;						//!< タブ番号

	void OnClick()
	{
		if (callback_tap != null)
		{
			callback_tap(tab_index_);
		}
	}
}
