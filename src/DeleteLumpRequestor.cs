/*
 * On spawn it disables the back key, sends a mailbox delete-all request with argument 100, waits
 * for it to end, then re-enables the key and moves to the next state.
 */
using UnityEngine;
using System.Collections;

public class DeleteLumpRequestor : MenuPrefabBase
{
	void OnSpawned()
	{
        GameSystem.instance.button_system.back_key.enabled = false;
		StartCoroutine(this.SendDeleteAllRequest());
	}

	/// <summary>
	/// メール一括削除要求送信処理
	/// </summary>
	private IEnumerator SendDeleteAllRequest()
	{
		var delete_all_api = new MailboxAPI.DeleteAllAPI();
		delete_all_api.Request(100);

		yield return delete_all_api.WaitForEnd();

        GameSystem.instance.button_system.back_key.enabled = true;
		NextState();
	}
}
