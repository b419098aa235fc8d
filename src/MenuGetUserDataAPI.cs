using UnityEngine;
using System.Collections;

public class MenuGetUserDataAPI : MenuPrefabBase
{
	//----------
	
	//API
	private getUserDataAPI getUserDataAPI_ = new getUserDataAPI();
	private homeGetInfoAPI homeGetInfoAPI_ = new homeGetInfoAPI();
	private getLauncherAPI getLauncherAPI_ = new getLauncherAPI();
	private getPackageListFromHomeAPI getPackageListFromHomeAPI_ = new getPackageListFromHomeAPI();
	
	//----------
	
	// Use this for initialization
	void Start ()
	{
		// Fetches user data first, then the home's information and the launcher list, then the package list; any error leads to Failure.
		StartCoroutine(GetAllInventoryCoroutine());
	}

	public void Request()
	{
		getUserDataAPI_.Request();
	}
	
	// 解決チェック待機コルーチン
	private IEnumerator GetAllInventoryCoroutine()
	{
		Request();
		while( true )
		{
			if( getUserDataAPI_.is_end == true )
					break;
			
			yield return null;
		}
		
		//どーしても、APIもOK通信出来なかったので少し待って安全を確保しました。
		yield return null;
		
		// Sent only after user data has finished, so the requests never run together.
		homeGetInfoAPI_.Request();
		while( !homeGetInfoAPI_.is_end )
		{
			yield return null;
		}

		getLauncherAPI_.Request();
		while( !getLauncherAPI_.is_end )
		{
			yield return null;
		}

		getPackageListFromHomeAPI_.Request();
		while( true )
		{
			if( getPackageListFromHomeAPI_.is_end == true )
				break;
			
			yield return null;
		}		
		
		if( !getUserDataAPI_.is_error && !homeGetInfoAPI_.is_error && !getLauncherAPI_.is_error && !getPackageListFromHomeAPI_.is_error )
		{
			NextState( "Success" );
		}
		else
		{
			NextState( "Failure" );
		}
	}
}
