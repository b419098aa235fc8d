/*
 * Fetches one asset bundle of textures through the shared AssetsDataLoad, writes each texture as a
 * PNG under the local data folder, then unloads the bundle. LoadIcon starts the coroutine. The
 * coroutine requests the bundle only when its local file exists or file_check_ forces it. It then
 * waits for the entry's is_end and finally runs the caller's callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuIconLoad : MonoBehaviour {

	public string asset_data_path_ = string.Empty;
	public string asset_data_name_ = string.Empty;

	private bool is_load_ = false;
	public bool file_check_ = false;
	protected System.Action callback_ = null;

	protected AssetsDataLoad assets_data_load_ = null;
	protected GameSystem game_system_ = null;

	public void LoadIcon(System.Action callback = null) {

		callback_ = callback;

		game_system_ = GameSystem.instance;
		assets_data_load_ = game_system_.assets_data_load;

		// The object is activated first because a coroutine cannot be started on an inactive
		// GameObject.
		gameObject.SetActive(true);
		StartCoroutine(LoadAssetBundle());
	}

	private IEnumerator LoadAssetBundle()
	{
		AssetsDataLoad.AssetsData[] data_list = { new AssetsDataLoad.AssetsData { path = asset_data_path_ , name = asset_data_name_ , is_platform = true ,
			callback = LoadAssetCallBack , is_end = false} };

		yield return null;

		foreach (AssetsDataLoad.AssetsData data in data_list) {

			yield return null;

			if (UtilityIO.File.IsExists(assets_data_load_.getLocalPath(data) + data.name) || file_check_) {
				
				yield return null;
				
				StartCoroutine(assets_data_load_.loadAsset(data));

				is_load_ = true;
				// file_check_ is a one-shot override and is cleared once it has been used.
				file_check_ = false;

			}
			else {
			
				is_load_ = false;
			}
		}

		yield return null;

		if (is_load_) {

			while (true) {
				
				bool is_end = true;
				
				foreach(AssetsDataLoad.AssetsData data in data_list)
				{
					if( !data.is_end )
					{
						is_end = false;
					}
				}

				if(is_end)
				{
					break;
				}

				yield return null;
			}
		}

		// Runs whether or not anything was requested or loaded.
		if (callback_ != null) {

			callback_();
		}
	}

	protected void LoadAssetCallBack(AssetsDataLoad.AssetsData in_data) {
		
		if (!in_data.is_load) {
			StartCoroutine(UnLoadAsset( in_data ));
			return;
		}
		
		// Each texture is written as PNG bytes under data/<entry name>/ and named after the
		// texture.
		string output_path = UtilityIO.getLocalPath() + "data/" + in_data.name +  "/";
		if( !System.IO.Directory.Exists(output_path)){
			System.IO.Directory.CreateDirectory(output_path);
		}

		foreach (Texture2D obj in in_data.assets_list) {
			
			output_path = UtilityIO.getLocalPath() + "data/" + in_data.name +  "/";
			UtilityIO.File.Write.Binary( output_path , obj.name , obj.EncodeToPNG() );

		}

		StartCoroutine(UnLoadAsset( in_data ));
	}

	private IEnumerator UnLoadAsset( AssetsDataLoad.AssetsData in_data ) {

		if (in_data.asset_bundle != null) {
			// Unload(false) drops the bundle but keeps objects already loaded from it; the wait on
			// UnloadUnusedAssets below frees them once nothing references them.
			in_data.asset_bundle.Unload(false);
		}

		in_data.assets_list.Clear();
		in_data = null;
		
		yield return null;

		AsyncOperation async = Resources.UnloadUnusedAssets();
		while (true) {

			if (async.isDone) {
				break;
			}

			yield return null;
		}
	}
	

}
