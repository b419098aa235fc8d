/*
 * Sends the all-inventory request when the menu starts and polls it each frame until it finishes.
 * It then waits one more frame and moves the menu to "Success" or "Failure" according to the
 * request's error flag.
 */
using UnityEngine;
using System.Collections;

public class MenuGetAllInventoryAPI : MenuPrefabBase
{

	//----------
	
	//API
	private getAllInventoryAPI getAllInventoryAPI_ = new getAllInventoryAPI();
	
	//----------
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(GetAllInventoryCoroutine());
	}

	public void Request()
	{
		getAllInventoryAPI_.Request();
	}
	
	// 解決チェック待機コルーチン
	private IEnumerator GetAllInventoryCoroutine()
	{
		Request();
		while( true )
		{
			if( getAllInventoryAPI_.is_end == true )
				break;
			
			yield return null;
		}
		
		//どーしても、APIもOK通信出来なかったので少し待って安全を確保しました。
		yield return null;
		
		if( !getAllInventoryAPI_.is_error )
		{
			NextState( "Success" );
		}
		else
		{
			NextState( "Failure" );
		}
	}
}
