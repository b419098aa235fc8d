/*
 * Loads and pools adventure backgrounds: textures under a main or sub camera root, and model
 * prefabs under a model root. Each load call starts a coroutine that queues an asset request with
 * a callback, polls until the request is done, then sets is_end_. Texture callbacks spawn a BgObj
 * and record it and its texture per camera; end() despawns everything and unloads those textures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// BG管理.
/// </summary>
public class BgCtrl : MonoBehaviour
{
	/// <summary>
	/// Passed through the asset request so the texture callback knows which camera root and layer
	/// to use.
	/// </summary>
	public class Argument : AssetsDataLoad.AssetsArgument
	{
		public bool main_camera =true;
	}
	private bool is_end_ = false;
	private BgObj bg_main_ = null;
	private BgObj bg_sub_ = null;
	private Texture texture_base_ = null;
	private Texture texture_sub_ = null;
	/// <summary>
	/// Spawned model instances, kept so end() can return each to the pool.
	/// </summary>
	private List<Transform> model_list_ = new List<Transform>();
	[SerializeField]
	private GameObject prefab_bg_ = null;

	[SerializeField]
	private GameObject rootMain_ = null;
	[SerializeField]
	private GameObject rootSub_ = null;
	[SerializeField]
	private GameObject rootModel_ = null;
	public bool is_end => is_end_;
	public BgObj bg_main => bg_main_;
	public BgObj bg_sub => bg_sub_;
	public GameObject rootMain{ get{return rootMain_;} set{ rootMain_ = value; } }
	public GameObject rootSub{ get{return rootSub_;} set{ rootSub_ = value; } }
	public GameObject rootModel{ get{return rootModel_;} set{ rootModel_ = value; } }

	/// <summary>
	/// Callback for model loads: spawns the loaded prefab from the Adventure pool, parents it to
	/// the model root, records it for end() and applies shader setup to its hierarchy.
	/// </summary>
	void CreateBackGround(AssetsDataLoad.AssetsData data )
	{
		GameObject obj = data.assets as GameObject;
		GameObject prefab = GameSystem.instance.pool_system.Spawn("Adventure", obj.transform , Vector3.zero, Quaternion.identity, null  ).gameObject;
		prefab.transform.parent = rootModel_.transform;
		model_list_.Add( prefab.transform );

		Utility.FindSetShader( prefab.transform);
	}

	IEnumerator loadModelCoroutine( string file_path )
	{
		is_end_ = false;
		// Model assets come from the fixed Shinjuku battle background folder; only the file name
		// varies.
		var data_list = new List<AssetsDataLoad.AssetsData>()
		{
			new AssetsDataLoad.AssetsData(){ path="AssetBundle/BackGround/Battle/Shinjuku/" , name=file_path , is_platform = true , callback = CreateBackGround},
		};

		foreach( AssetsDataLoad.AssetsData data in data_list )
		{
			StartCoroutine(GameSystem.instance.assets_data_load.loadAsset( data ));
		}

		yield return null;

		// Polls once per frame until every request in the list reports is_end.
		while( true )
		{
			bool is_end = true;
			foreach( AssetsDataLoad.AssetsData data in data_list )
			{
				if( !data.is_end )
				{
					is_end = false;
				}
			}
			if( is_end )
			{
				break;
			}
			yield return null;
		}

		is_end_ = true;
		yield return null;
	}

	/// <summary>
	/// Asset callback that hands off to a coroutine, because the setup yields a frame before
	/// unloading the old texture.
	/// </summary>
	void CreateTexture( AssetsDataLoad.AssetsData in_data )
	{
		StartCoroutine( CreateTextureCoroutine( in_data ));
	}

	IEnumerator CreateTextureCoroutine( AssetsDataLoad.AssetsData in_data )
	{
		// Assets that are not textures are ignored, which leaves the current backgrounds
		// unchanged.
		if( in_data.assets is Texture )
		{
			BgCtrl.Argument argument = in_data.argument as BgCtrl.Argument;
			var obj = GameSystem.instance.pool_system.Spawn("Adventure",  prefab_bg_.transform, Vector3.zero, Quaternion.identity, null  ).gameObject;
			// When main_camera is false the object goes under the sub root on the ADVSub layer;
			// when true it goes under the main root on the ADVMain layer.
			obj.transform.parent = !argument.main_camera ? rootSub_.transform : rootMain_.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale    = Vector3.one;
			if( argument.main_camera )
			{
				Utility.SetLayerAllChildren( obj.transform, LayerMask.NameToLayer("ADVMain" ) );
			}
			else
			{
				Utility.SetLayerAllChildren( obj.transform, LayerMask.NameToLayer("ADVSub" ) );
			}

			// The spawned prefab must carry a BgObj, which receives the texture and displays it
			// immediately.
			var bg_obj = obj.GetComponent<BgObj>();
			bg_obj.texture_base = in_data.assets as Texture;
			bg_obj.setTexture();

			yield return null;
			// The old texture is unloaded only after the new background is set up and a frame has
			// passed.
			Texture prev_texture = argument.main_camera ? texture_base_ : texture_sub_;
			if( prev_texture != null )
			{
				// Each camera holds its own base texture, so a new load unloads only the texture
				// previously loaded for the same camera.
				Resources.UnloadAsset( prev_texture);
			}

			if( argument.main_camera )
			{
				texture_base_ = in_data.assets as Texture;
				bg_main_ = bg_obj;
			}
			else
			{
				texture_sub_ = in_data.assets as Texture;
				bg_sub_ = bg_obj;
			}
		}
	}

	IEnumerator loadCoroutine( string in_path ,string in_name, bool in_main_camera )
	{
		is_end_ = false;
		var argument = new Argument(){ main_camera = in_main_camera };

		// in_path is prefixed with "AssetBundle/", so "bg/" and "room01" request room01 from
		// "AssetBundle/bg/".
		var data_list = new List<AssetsDataLoad.AssetsData>()
		{
			new AssetsDataLoad.AssetsData(){ path = "AssetBundle/" + in_path , name=in_name , is_platform = true , callback = CreateTexture , argument = argument },
		};

		foreach( AssetsDataLoad.AssetsData data in data_list )
		{
			StartCoroutine(GameSystem.instance.assets_data_load.loadAsset( data ));
		}

		yield return null;

		while( true )
		{
			bool is_end = true;
			foreach( AssetsDataLoad.AssetsData data in data_list )
			{
				if( !data.is_end )
				{
					is_end = false;
				}
			}
			if( is_end )
			{
				break;
			}
			yield return null;
		}

		is_end_ = true;
		yield return null;
	}

	/// <summary>
	/// Starts an asynchronous load onto the main camera; poll is_end to know when it completes.
	/// </summary>
	public void loadMain( string in_path, string in_name )
	{
		StartCoroutine(loadCoroutine( in_path, in_name, true ));
	}

	public void loadSub( string in_path, string in_name )
	{
		StartCoroutine(loadCoroutine( in_path, in_name, false ));
	}

	public void loadModel( string file_path )
	{
		StartCoroutine(loadModelCoroutine( file_path ));
	}

	/// <summary>
	/// Returns both backgrounds to the pool and unloads the held textures; safe to call when nothing
	/// is loaded, since each step checks for null.
	/// </summary>
	public void end()
	{
		// is_end_ stays false while cleanup runs and becomes true once the pooled objects and
		// textures are released.
		is_end_ = false;
		if( bg_main_!=null )
		{
			bg_main_.end();
			bg_main_.texture_base = null;
			GameSystem.instance.pool_system.Despawn("Adventure",  bg_main_.transform, 0.0f  );
			bg_main_.gameObject.SetActive( false );
			bg_main_ = null;
		}
		if( bg_sub_!=null )
		{
			bg_sub_.end();
			bg_sub_.texture_base = null;
			GameSystem.instance.pool_system.Despawn("Adventure",  bg_sub_.transform, 0.0f  );
			bg_sub_.gameObject.SetActive( false );
			bg_sub_ = null;
		}

		// Models go back to the pool and the list is cleared, so a later end() does not despawn
		// them twice.
		foreach( Transform model in model_list_ )
		{
			GameSystem.instance.pool_system.Despawn("Adventure",  model, 0.0f  );
		}
		model_list_.Clear();

		if( texture_base_ != null )
		{
			Resources.UnloadAsset( texture_base_);
			texture_base_ = null;
		}
		if( texture_sub_ != null )
		{
			Resources.UnloadAsset( texture_sub_);
			texture_sub_ = null;
		}
		is_end_ = true;
	}
}
