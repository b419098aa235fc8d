/*
 * Loads a 2D texture through the asset-bundle load and open components and shows it on a
 * UITexture, keeping an optional indicator visible meanwhile. LoadTexture skips fetching when the
 * file is already local and recorded as loaded; otherwise LoadAsset and then Open2DTexture run
 * first. Both routes end in LoadCoroutine, which waits for any pending deploy, reads file_path_
 * plus file_name_ on a worker thread, decodes the bytes, hides the indicator and invokes
 * call_back_. The remaining setters change the texture widget's enabled state, color, depth and
 * size.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleIcon : MonoBehaviour
{
    // コールバック
    public System.Action call_back_;
    [SerializeField] private UITexture texture_;
    [SerializeField] private GameObject indicator_;
    private AssetBundleOpen open_bundle_;
    private AssetBundleLoad load_bundle_;
    public string file_name_ = string.Empty;
    public string file_path_ = string.Empty;

    /// <summary>
    /// Adds an AssetBundleOpen component the first time it is read and reuses it afterwards, so
    /// LoadTexture, OpenBunfle and the coroutine all talk to the same instance.
    /// </summary>
    public AssetBundleOpen open_bundle
    {
        get
        {
            if (open_bundle_ == null)
            {
                open_bundle_ = this.gameObject.AddComponent<AssetBundleOpen>();
            }
            return open_bundle_;
        }
    }

    public AssetBundleLoad load_bundle
    {
        get
        {
            if (load_bundle_ == null)
            {
                load_bundle_ = this.gameObject.AddComponent<AssetBundleLoad>();
            }
            return load_bundle_;
        }
    }

    public UITexture ui_texture
    {
        get { return texture_; }
    }

    /// <summary>
    /// Builds lookup data from the load component's path and name. If that file exists locally and
    /// is recorded as loaded, decoding starts at once. Otherwise the asset is fetched first and
    /// then opened. Both routes end in LoadCallBack.
    /// </summary>
    public void LoadTexture()
    {
        AssetsDataLoad assets_load = GameSystem.instance.assets_data_load;
        AssetsDataLoad.AssetsData texture_data;

        AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData();
        data.path = load_bundle.asset_data_path;
        data.name = load_bundle.asset_data_name;
        data.is_platform = true;
        data.is_end = false;
        texture_data = data;
        
        if (UtilityIO.File.IsExists(assets_load.getLocalPath(texture_data) + texture_data.name) && assets_load.IsLoadExists(texture_data))
        {
            LoadCallBack();
        }
        else
        {
            load_bundle.LoadAsset(() => OpenBunfle());
        }

        if (indicator_ != null)
        {
            indicator_.SetActive(true);           
        }
    }

    /// <summary>
    /// Runs once LoadAsset completes; hands the fetched asset data to be expanded as a 2D texture
    /// and then continues to the decoding coroutine.
    /// </summary>
    private void OpenBunfle()
    {
        open_bundle.Open2DTexture(load_bundle.asset_data, () => LoadCallBack());
    }

    void LoadCallBack()
    {
        GameSystem.instance.coroutine_manager.Run(LoadCoroutine());
    }
	//============================================================================
	//============================================================================
	//============================================================================
	//引き落としUIクラス内から呼び出し
	//============================================================================
	//============================================================================
	//============================================================================
	public void SetEnabled(bool in_enabled)
	{
		texture_.enabled = in_enabled;
	}

    /// <summary>
    /// 画像読み込みコルーチン
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadCoroutine()
    {
        GameSystem game_system = GameSystem.instance;
        // ファイルパス
        string path = UtilityIO.getLocalPath() + file_path_;
        // ファイルが無ければ、または引き落としてる最中ならば引き落とし
        if (!System.IO.File.Exists(path + file_name_) || open_bundle.IsDeploying(load_bundle.asset_data_path, load_bundle.asset_data_name))
        {
            bool deployed = false;
            // The registration key is the path and name joined together. The loop polls the flag
            // once per frame, so the coroutine keeps waiting for as long as the deploy callback
            // does not fire.
            open_bundle.RegistCallbackOnDeployed(load_bundle.asset_data_path + load_bundle.asset_data_name, () => { deployed = true; });
            while(!deployed)
                yield return null;
        }

        // 画像を読み込む
        ThreadFileCtrl thread_file_ctrl = game_system.thread_file_ctrl;

        // スレッドを作成
        ThreadFile thread_file = thread_file_ctrl.FileReadBytes(path, file_name_);
        while (true)
        {
            // 終了フラグを確認
            if (thread_file.is_end)
                break;
            yield return null;
        }
        // The bytes are copied out of the thread's buffer before decoding. The 128x128 size is
        // only a starting size, because Texture2D.LoadImage resizes the texture to the decoded
        // image's own dimensions.
        byte[] tex_bytes = new byte[thread_file.bytes.Length];
        System.Buffer.BlockCopy(thread_file.bytes, 0, tex_bytes, 0, thread_file.bytes.Length);
        Texture2D tex2d = new Texture2D(128, 128, TextureFormat.RGBA32, false);
        tex2d.LoadImage(tex_bytes);
        texture_.mainTexture = tex2d;

        if (indicator_ != null)
        {
            indicator_.SetActive(false);
        }

        // コールバック
        if (call_back_ != null)
        {
            call_back_();
        }
    }

    public void SetColor(Color color)
    {
        texture_.color = color;
    }

    public void SetDepth(int set_depth)
    {
        texture_.gameObject.GetComponent<UIWidget>().depth = set_depth;
    }

    public void SetScale(int set_width, int set_height)
    {
        texture_.gameObject.GetComponent<UIWidget>().width = set_width;
        texture_.gameObject.GetComponent<UIWidget>().height = set_height;
    }

    public bool indicatorEnabled {
        get { return indicator_ != null && indicator_.activeInHierarchy; }
        set {
            if(indicator_ != null) {
                indicator_.gameObject.SetActive(value);
            }
        }
    }
}
