/*
 * Holds NCMB components assigned in the inspector and handles push setup and sending. Init clears
 * is_end_ and initializes the settings, and PushObject.OnRegistration later sets is_end_ to report
 * that registration has finished. SendPush builds an NCMB push whose search condition matches this
 * device's token, so the notification goes back to the current installation, with Android delivery
 * switched on.
 */
using NCMB;

using UnityEngine;

/// プッシュ通知の登録・送信を行う
public class PushInfo : MonoBehaviour
{
    /// プッシュ登録の終了判定
    public bool is_end_ = false;
    /// NCMBManager
    [SerializeField]
    NCMBManager NCMB_manager_;
    public NCMBManager NCMB_manager { get { return NCMB_manager_; } }
    /// NCMBSettings
    [SerializeField]
    NCMBSettings NCMB_settings_;
    public  NCMBSettings NCMB_settings { get { return NCMB_settings_; } }
    /// PushObject
    [SerializeField]
    PushObject push_obj_;
    public PushObject push_obj { get { return push_obj_; } }

    /// <summary>
    /// NCMBの初期化
    /// </summary>
    public void Init() {
        is_end_ = false;

        /// プロジェクト設定
        NCMB_settings_.Init();
    }

    public void DataStore() {
        // Saves one object with a single message field asynchronously. No callback checks the
        // result.
        NCMB.NCMBObject testObj = new NCMB.NCMBObject("TestClass");
        testObj["message"] = "Hello, NCMB!";
        testObj.SaveAsync();
    }


    /// <summary>
    /// プッシュ通知を送る
    /// </summary>
    public void SendPush( string in_title, string in_message ) {
        /// NCMB標準機能で個別通信
        NCMB.NCMBPush push = new NCMB.NCMBPush();

        string searchCondition = string.Empty;

        var install = NCMB.NCMBInstallation.getCurrentInstallation();
        // The JSON condition filters installations by deviceToken, so only the installation with
        // this token matches.
        searchCondition = "{\"deviceToken\":\"" + install.DeviceToken + "\"}";

        push.Add( "searchCondition", searchCondition );
        push.PushToAndroid = true;          //デフォルトはfalseのAndroidについてもtrueに
        push.Title = in_title;              //タイトル
        push.Message = in_message;          //メッセージ内容を付けてPush送信
        push.SendPush();
    }
}
