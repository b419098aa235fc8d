/*
 * Listens to NCMBManager's static registration and notification events while the component is
 * enabled. On registration it records success or failure in user_param.push_info_request and then
 * sets PushInfo.is_end_, whichever the outcome. Received notifications are only logged.
 */
using UnityEngine;
using NCMB;

public class PushObject : MonoBehaviour 
{
	public PushObject() { }

	void OnEnable() {
		string log = "*** " + this.GetType().ToString() + ".OnEnable\n";
		Debug.Log( log );

		NCMBManager.onRegistration += this.OnRegistration ;
		NCMBManager.onNotificationReceived += this.OnNotificationReceived ;
	}

	public void OnDisable() {
		string log = "*** " + this.GetType().ToString() + ".OnDisable\n";
		Debug.Log( log );

		// Removes the same handlers that OnEnable added, so the static events stop calling this
		// component once it is disabled.
		NCMBManager.onRegistration -= this.OnRegistration ;
		NCMBManager.onNotificationReceived -= this.OnNotificationReceived ;
	}

	/// <summary>
	/// プッシュ通知が正しく登録されたことの確認/通知
	/// </summary>
	public void OnRegistration( string errorMessage ) {
		var log = "*** " + this.GetType().ToString() + ".OnRegistration\n";
		Debug.Log( log );

		var game_system = GameSystem.instance;
		var data_system_ = game_system.data_system;

		// A null error message means success. Only a failure leaves push_info_request true.
		if ( errorMessage == null ) {
			Debug.Log ("OnRegistrationSucceeded");

			data_system_.user_param.push_info_request = false;
		}else{
			Debug.Log ("OnRegistrationFailed:" + errorMessage);
			data_system_.user_param.push_info_request = true;

		}

		// Set on both outcomes, so anything waiting on PushInfo.is_end_ always resumes.
		game_system.push_info.is_end_ = true;
	}

	/// <summary>
	/// Pushを受信後の処理実行
	/// </summary>
	public void OnNotificationReceived( NCMBPushPayload payload ) {
		var log = "*** " + this.GetType().ToString() + ".OnNotificationReceived\n";
		Debug.Log( log );

		Debug.Log( "OnNotificationReceived" );
	}

	// Use this for initialization
	public void Start() {
		var log = "*** " + this.GetType().ToString() + ".Start\n";
		Debug.Log( log );
	}
	
	// Update is called once per frame
	public void Update() {}

}
