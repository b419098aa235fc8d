/*
 * Sends install and purchase tracking data from an Android app to a remote logging endpoint,
 * through a Java plugin reached with AndroidJavaObject. One component instance holds the chosen
 * endpoint, project id and OS name. setPara fills these from the locale and the production flag,
 * and sends are skipped while the project id is still empty. init starts the Java side once with
 * the application context. Each send starts a coroutine that polls the Java side until its startup
 * finishes, then reads device details from it and posts them as a form. Call setEnvProd and
 * setLocale before init or before the first send.
 */
using System.Collections;
using UnityEngine;

public class AlmevanPlugin : MonoBehaviour
{
	/// <summary>
	/// Singleton shared by the static helpers and the coroutines, which read its fields directly.
	/// </summary>
	static AlmevanPlugin _Instance;

	/// <summary>
	/// Guards init so the Java Awake call happens only once per component.
	/// </summary>
	private bool isInit = false;

	private bool envProd;
	private string locale;

	//init parameter.
	private string url;
	private string projectId;
	private string osName;

	/// <summary>
	/// Both Java handles are created on first use and kept in static fields, so every later call
	/// reuses them.
	/// </summary>
	static AndroidJavaObject almevanPluginObject = null;
	static AndroidJavaObject context = null;

	private void Awake()
	{
		// The first component to wake becomes the singleton. Its string settings are then emptied,
		// so no send goes out until setPara assigns a project id.
		if( _Instance == null ) {
			_Instance = this;
		}
		_Instance.locale = string.Empty;
		_Instance.url = string.Empty;
		_Instance.projectId = string.Empty;
		_Instance.osName = string.Empty;
	}

	public static AlmevanPlugin Instance
	{
		get{
			// With no component in the scene, a new GameObject is created. AddComponent runs
			// Awake, which stores the new component as the singleton.
			if( _Instance == null ){
				var almevanPluginObject = new GameObject ();
				almevanPluginObject.name = "singleton AlmevanPlugin";
				_Instance = almevanPluginObject.AddComponent<AlmevanPlugin>();
			}
			return _Instance;
		}
	}

	static AndroidJavaObject getContext(){
		if( context == null ){
			// Reads the current activity from Unity's player class and keeps its application
			// context, which init passes to the Java plugin.
			AndroidJavaClass playerCls = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activityObj = playerCls.GetStatic<AndroidJavaObject>("currentActivity");
			context = activityObj.Call<AndroidJavaObject>("getApplicationContext");
		}
		return context;
	}

	static AndroidJavaObject getAlmevanPlugin(){

		if (almevanPluginObject == null) {
			almevanPluginObject = new AndroidJavaObject("jp.atm.suiroplugin.AlmevanPlugin");
			if( almevanPluginObject == null ){
				Debug.Log ("*** AlmevanPlugin is NULL");
			}
		}

		return almevanPluginObject;
	}

	/// <summary>
	/// setEnvProdなどの後に呼んで、AlmevanPluginを初期化する
	/// 
	/// <seealso cref="setEnvProd"/>
	/// <seealso cref="setLocale"/>
	/// </summary>
	public void init(){

		if (isInit) {
			return;
		}
		isInit = true;

		// The Java plugin is started first. setPara then recomputes url and projectId from the
		// stored flag and locale.
		getAlmevanPlugin().Call("Awake", getContext());
		setPara (envProd, locale);
	}

	public static bool isAwakeFinish(){
		return getAlmevanPlugin().Call<bool>("isAwakeFinish");
	}

	/// <summary>
	/// 設定情報を読み込む前に、本番用サーバを使用するかどうか設定する。
	/// 
	/// iOS,Androidとも、1回目のsendUserInfoを実行する前に変更すること。
	/// Androidの場合のみ、init()の前に実行すること。
	/// </summary>
	/// <param name="sw">true:ProductionEnv false:develop(default)</param>
	public void setEnvProd(bool sw){
		// Stored on the singleton and applied at once, so a later send uses the matching endpoint.
		Instance.envProd = sw;

		setPara (envProd, locale);
	}

	/// <summary>
	/// AppInfoの追加など、国別で設定が切り替わる可能性がある場合にのみ使用する。
	/// </summary>
	/// <param name="lo"></param>
	public void setLocale(string lo){

		Instance.locale = lo;

		setPara (envProd, locale);
	}

	/// <summary>
	/// ユーザ情報を送信
	/// </summary>
	/// <param name="userId">(option) 文字列。ユーザのサーバで発行したIDを入れておくことを推奨します。</param>
	public void sendUserInfo(string userId = ""){

		// An empty project id means none of init, setEnvProd or setLocale has run yet, so the call
		// is dropped without a log.
		if( _Instance != null && _Instance.projectId != string.Empty) {
			if (isInit == false) {
				Instance.init();
			}
			// The coroutine waits for the Java side before it reads device data, so this method
			// returns before anything is sent.
			StartCoroutine (sendUserInfoExecution (userId));
		}
	}

	/// <summary>
	/// 支払い情報を送信
	/// </summary>
	/// <param name="userId">文字列。ユーザのサーバで発行したIDを入れておきます。</param>
	/// <param name="value">支払い金額</param>
	/// <param name="currency">支払い通貨単位</param>
	public void sendPurchaseInfo(string userId, string value, string currency){
		
		if( _Instance != null && _Instance.projectId != string.Empty) {
			if (isInit == false) {
				Instance.init();
			}
			StartCoroutine (sendPurchaseInfoExecution (userId, value, currency));
		}
	}

	/// <summary>
	/// IDFAを取得する
	/// getLimitTrackingStatus()でON(=1)の場合は、取得したIDFAを送信しない。
	/// 
	/// <seealso cref="getLimitTrackingStatus"/>
	/// </summary>
	/// <returns>IDFA</returns>
	public static string getIDFA(){
		return getAlmevanPlugin().Call<string> ("getIDFA");
	}

	/// <summary>
	/// トラッキングをONにしているか
	/// </summary>
	/// <returns>ON(1) OFF(0)</returns>
	public static string getLimitTrackingStatus(){
		return getAlmevanPlugin().Call<string> ("getLimitTrackingStatus");
	}

	public static string getDeviceName(){
		return getAlmevanPlugin().Call<string> ("getDeviceName");
	}

	public static string getOSVersion(){
		return getAlmevanPlugin().Call<string> ("getOSVersion");
	}
	public static string getAppVersion(){
		return getAlmevanPlugin().Call<string> ("getAppVersion");
	}
	public static string getLanguage(){
		return getAlmevanPlugin().Call<string> ("getLanguage");
	}
	public static string getCountry(){
		return getAlmevanPlugin().Call<string> ("getCountry");
	}
	public static string getCarrier(){
		return getAlmevanPlugin().Call<string> ("getCarrier");
	}

	public static string getOSName(){
		return getAlmevanPlugin().Call<string> ("getOSName");
	}

	static IEnumerator sendUserInfoExecution(string userId)
	{
		// Polls once per frame until the Java plugin reports that its startup is done.
		while(isAwakeFinish() == false){
			yield return null;
		}

		var form = new WWWForm();
		form.AddField("project_id", _Instance.projectId);
		form.AddField("idfa", getIDFA());
		form.AddField("app_user_id", userId);
		// login is always sent as 1 in this request.
		form.AddField("login", "1");
		form.AddField("os", _Instance.osName);
		form.AddField("os_version", getOSVersion());
		form.AddField("device", getDeviceName());
		form.AddField("carrier", getCarrier());
		form.AddField("app_version", getAppVersion());
		form.AddField("language", getLanguage());
		form.AddField("country", getCountry());
		// Carries the Java side's string as it is, documented as 1 for on and 0 for off.
		form.AddField("is_limit_tracking", getLimitTrackingStatus());

		// Posts to the endpoint chosen by setPara. The request is awaited, but its response is not
		// read.
		var almevanWww = new WWW(_Instance.url, form);

		yield return almevanWww;
	}

	IEnumerator sendPurchaseInfoExecution(string userId, string value, string currency)
	{
		// Same wait as the user-info send, then a shorter form is posted to the same endpoint.
		while(isAwakeFinish() == false){
			yield return null;
		}

		var form = new WWWForm();
		form.AddField("project_id", _Instance.projectId);
		form.AddField("idfa", getIDFA());
		form.AddField("app_user_id", userId);
		form.AddField("purchase_value", value);
		form.AddField("purchase_currency", currency);

		var almevanWww = new WWW(_Instance.url, form);

		yield return almevanWww;
	}

	static void setPara(bool envProd, string locale){

		// Only the Android value is set here, so os is always android.
		_Instance.osName = "android";

		// Only these exact spellings match: JP, jp, ja and JA pick the Japanese project, while Ja
		// or jA go to the global branch. For example, setLocale("ja") with envProd false selects
		// the staging endpoint and the JP project id.
		if( locale == "JP" || locale == "jp" || locale == "ja" || locale == "JA" ){
			if( envProd ){
				_Instance.url = "http://api.tracking.example/api/log/user/info";
			}else{
				_Instance.url = "http://staging.api.tracking.example/api/log/user/info";
			}
			_Instance.projectId = "YOUR_PROJECT_ID_JP";
		}else{
			// Outside the Japanese branch, production uses the global endpoint. Development uses
			// the same staging endpoint as the Japanese branch, so only the project id differs.
			if( envProd ){
				_Instance.url = "http://global.api.tracking.example/api/log/user/info";
			}else{
				_Instance.url = "http://staging.api.tracking.example/api/log/user/info";
			}
			// TW_MYCARD, matched with case, selects its own project id. Every other locale,
			// including an empty one, gets the global id.
			if( locale != "TW_MYCARD"){
				_Instance.projectId = "YOUR_PROJECT_ID_GLOBAL";
			}else{
				_Instance.projectId = "YOUR_PROJECT_ID_MYCARD"; //MYCARD versionのid
			}
		}
	}
}
