/*
 * Runs the photo mode menu: it puts the character view into picture mode and toggles the shutter
 * and end buttons against a tap area. A screenshot is written under a timestamped name into
 * persistentDataPath; on confirmation it is copied into a Pictures subfolder of external storage,
 * the temporary copy is deleted and the Android media scanner is asked to index it, while
 * cancelling deletes it. Popups chain through OpenWindow, which closes any open popup before
 * opening the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

//画面撮影時のUIボタンの表示非表示を担うクラス
public class MenuViewDressMenuController : MenuPrefabBase {

	string file_path_ = System.String.Empty;
	string file_name_ = "ViewImage.png";
	CharacterViewMain main_;
	Tap tap_;
	PopupSystem popup;
	[SerializeField] MenuFade fade_;
	[SerializeField] GameObject picture_end_button_;
	[SerializeField] GameObject picture_button_;
	[SerializeField] GameObject tap_area_;

	/// <summary>
	/// main_ is set in OnEnable, which Unity runs before Start, so it is ready here.
	/// </summary>
	void Start(){
		main_.mode_character_manager.SetPicture();
		popup = GameSystem.instance.popup_system;
	}

	void OnEnable(){
		main_ = GameObject.Find("CharacterViewMain").GetComponent<CharacterViewMain>();
		main_.mode_character_manager.SetPicture();
		tap_ = GameObject.Find("TapEffect").GetComponent<Tap>(); 
	}

	//撮影モードのメニューを戻すボタンを押したときのメソッド
	public void PushBack(){
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003", false);
		main_.mode_character_manager.SetNormal( );
		NextState("Back");
	}

	public void OnShutter(){
		HideButton();
	}

	/// <summary>
	/// file_path_ is rebuilt on each call from the external storage root read through JNI and ends
	/// with a slash, so a file name can be appended directly.
	/// </summary>
	public void CreateDirectory(){
		//Pictures/Girlstribe以下を作成する
		using(AndroidJavaClass env_class = new AndroidJavaClass("android.os.Environment"))
		using(AndroidJavaObject env_dir = env_class.CallStatic<AndroidJavaObject>("getExternalStorageDirectory")){	//ストレージパスを取得
			Debug.Log(env_dir.Call<string>("toString"));
			file_path_ = env_dir.Call<string>("toString");
		}
		file_path_ += "/Pictures/Girlstribe/";
		//Pictures/Girlstribeフォルダが存在しない時に作る処理
		if(Directory.Exists( file_path_ ) == false){
			Directory.CreateDirectory( file_path_ );
		}
	}
	private void TakePicture(){
		//スクリーンショット(写真)を保存
		System.DateTime time = System.DateTime.Now;
		// Time parts are not zero-padded, so minute 5 appears as "-5-", and two captures in the
		// same second share a name.
		file_name_ = "girlstribe_" + time.Year + "-" + time.Month
			+ "-" + time.Day + "-" + time.Hour
			+ "-" + time.Minute + "-" + time.Second + ".png";
		// The later steps look for this capture in persistentDataPath under the same name.
		Application.CaptureScreenshot (file_name_);
		Debug.Log("Application.CaptureScreenshot(ViewImage.png);");
	}

	/// <summary>
	/// Returns false and shows the storage permission popup when storage access is not granted.
	/// </summary>
	private bool RequestPermission(){
		bool is_permitted = true;
		GameSystem system = GameSystem.instance;
		GooglePlaySystem google_play_system = system.google_play_system;
		if (!google_play_system.IsStoragePermitted()) {
			SendStoragePermission();
			is_permitted = false;
		}
		return is_permitted;
	}

	//写真を保存しますかダイアログを出す
	private void SaveButtonEvent(){
		PopupParam param =new PopupParam();
		param.popup_mode_ = PopupMode.Select;
		param.header_fixed_text_ = "写真の保存";
		param.popup_fixed_text_= "写真を保存しますか？";
		// No deletes the picture; OK copies it to the gallery folder and confirms.
		param.no_call_back_ = SaveCancelEvent;
		param.ok_call_back_ = OKButtonEvent;
		OpenWindow(param);
	}
	private void SaveCancelEvent(){
		DeletePicture(file_path_ + file_name_);
		popup.Close();
	}
	//ダイアログで保存を実行したときの挙動
	private void OKButtonEvent(){
		ReflectPicture();
		PopupParam param =new PopupParam();
		param.popup_mode_ = PopupMode.Normal;
		param.header_fixed_text_ = "写真の保存";
		param.popup_fixed_text_= "写真は保存されました。";
		param.ok_call_back_ = ()=>{
			popup.Close();
		};
		OpenWindow(param);
	}
	private void ReflectPicture(){
		// Overwrites any file of the same name at the destination, then removes the temporary
		// capture.
		System.IO.File.Copy(Application.persistentDataPath + "/" + file_name_, file_path_ + file_name_, true);
		DeletePicture(Application.persistentDataPath + "/" + file_name_);

		//MediaScannerConnection.ScanFileを呼び出す	//端末で参照できる状態にする
		using(AndroidJavaClass player_class  = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject activity     = player_class.GetStatic<AndroidJavaObject>("currentActivity"))
		using(AndroidJavaObject context      = activity.Call<AndroidJavaObject>("getApplicationContext"))
		using(AndroidJavaClass scanner_class = new AndroidJavaClass("android.media.MediaScannerConnection")){
			// The scan makes the PNG visible to other apps; no completion listener is passed.
			scanner_class.CallStatic("scanFile", context, new string[]{file_path_ + file_name_}, new string[]{"image/png"}, null);
		}
	}
	//ポップアップを開く、引数で指定したデータをセットする
	private void OpenWindow(PopupParam param){
		popup.param_ = param;
		if(popup.is_popup_open == true){
			popup.Close(()=>{
				popup.OpenWindow();
			});
		}else{
			popup.OpenWindow();
		}
	}
	private void DeletePicture(string path){
		File.Delete(path);
		Debug.Log("Delete:" + path);	
	}

	/// <summary>
	/// The code string is not read; this deletes the file, shows both buttons again and re-enables
	/// tap effects.
	/// </summary>
	public void CallBackEndImageWrite(string in_code){
		DeletePicture(file_path_ + file_name_);
		ChangeUIActive(true);
		tap_.enabled = true;
		Debug.Log("CallBackEndImageWrite");
	}

	private void SendStoragePermission(){
		PopupParam param =new PopupParam();
		param.popup_mode_ = PopupMode.Normal;
		param.header_fixed_text_ = "ストレージの許可";
		param.popup_fixed_text_= "撮影を行うには \"設定\" \"アプリ情報\" からストレージの権限をオンにしてください";
		param.ok_call_back_ = ()=>{
			popup.Close();
		};
		OpenWindow(param);
	}

	//一時ファイルが作成されているかを確認して、作成されていれば保存ダイアログを出すようにする((環境依存かも
	private IEnumerator WaitUntilFinishedWriting(System.Action callback){
		string file_path = Application.persistentDataPath + "/" + file_name_;
		// Polls once per frame and ends only when the file exists.
		while(File.Exists(file_path) == false ){
			Debug.Log(">>>>> Temporary Screenshot have not been written yet.");
			yield return null;
		}

		Debug.Log(">>>> Temporary Screenshot have been Written.");
		callback.Invoke();
		yield break;
	}

	//UIの表示非表示を変更		true : uiを表示状態にする	false : uiを非表示状態にする
	private void ChangeUIActive(bool flag){
		picture_end_button_.SetActive(flag);
		picture_button_.SetActive(flag);
	}

	//撮影用のボタンを表示する
	public void DisplayButton(){
		// Acts only while the end button is hidden: shows both buttons and hides the tap area.
		if(picture_end_button_.activeInHierarchy == false){
			picture_button_.SetActive(true);
			picture_end_button_.SetActive(true);
			tap_area_.SetActive(false);
		}

	}

	//戻るを押す→元の撮影モードに戻る
	//元の状態に戻す
	public void HideButton(){
		// Sets both buttons to the opposite of the end button's current state; the tap area is
		// turned on in both cases.
		bool active = picture_end_button_.activeInHierarchy;
		picture_button_.SetActive(!active);
		picture_end_button_.SetActive(!active);
		tap_area_.SetActive(true);
	}

}
