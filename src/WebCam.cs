/*
 * While enabled, shows the default camera feed on a UITexture, requesting an 800x1280 capture.
 * Enabling rotates the object's transform to offset the mobile preview orientation, Update flips
 * it 180 degrees whenever the screen orientation changes, and disabling stops the camera.
 */
using UnityEngine;

public class WebCam : MonoBehaviour
{
    // WebカメラのテクスチャとUITextureのScreenOrientation
    private WebCamTexture webcamTexture;
    [SerializeField]
    private UITexture ui_texture_;
    private ScreenOrientation current_screen_orientation_;

    // 撮影する縦横サイズ
    public int camWidth = 800;
    public int camHeight = 1280;

    /// <summary>
    /// 有効になった時
    /// </summary>
    private void OnEnable()
    {
        // Webカメラを探す
        WebCamDevice[] devices = WebCamTexture.devices;
        // With no camera the method returns before creating a texture, leaving webcamTexture null,
        // which Update and OnDisable both check.
        if (devices.Length > 0)
        {
            // 現状は通常カメラで撮影する
            Vector3 webcamTexture_transform = transform.localRotation.eulerAngles;
            webcamTexture = new WebCamTexture(camWidth, camHeight);

            // iOSとAndroidはカメラの画像が反転し描画されているので予め反転
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // This turns the preview by 180 degrees on z so the camera image is pre-flipped.
                transform.localRotation = Quaternion.Euler(webcamTexture_transform.x, webcamTexture_transform.y, webcamTexture_transform.z - 180);
            }
            // 左に端末を向けた場合は画像の上下を反転
            if (Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                // LandscapeRight sets the z angle to -180 outright, replacing the mobile flip
                // above, while x and y keep their starting values.
                transform.localRotation = Quaternion.Euler(webcamTexture_transform.x, webcamTexture_transform.y, -180);
            }
            // 撮影と画像取り込み開始
            webcamTexture.Play();
            // UIのTextureで描画
            ui_texture_.mainTexture = webcamTexture;
            current_screen_orientation_ = Screen.orientation;
        }
        else
        {
            Debug.Log("Webカメラが検出できませんでした");
            return;
        }
    }

    /// <summary>
    /// 動いてるとき
    /// </summary>
    void Update()
    {
        // 取り込んだ画像がnullの場合は取り込めていないのでスキップ
        if (webcamTexture == null)
        {
            return;
        }
        // 待機状態のScreenの状態と、前回保持時のScreenの状態が異なる場合に反転
        if (current_screen_orientation_ != Screen.orientation)
        {
            Vector3 webcamTexture_transform = transform.localRotation.eulerAngles;
            current_screen_orientation_ = Screen.orientation;
            // Any orientation change, whatever the new orientation, adds another 180-degree turn
            // on z. Recording the new orientation first keeps this to one flip per change.
            transform.localRotation = Quaternion.Euler(webcamTexture_transform.x, webcamTexture_transform.y, webcamTexture_transform.z - 180);
        }
    }
    /// <summary>
    /// 無効になった直後
    /// </summary>
    public void OnDisable()
    {
        // nullかチェック
        if (webcamTexture != null)
        {
            // カメラを停止
            webcamTexture.Stop();
        }
    }
}
