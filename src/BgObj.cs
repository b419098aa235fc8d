/*
 * A single pooled background that shows either a texture through a UITexture or a sprite from an
 * atlas. Textures and atlas prefabs load asynchronously from Resources, and is_end_ stays false
 * until the load completes. setTexture copies the held texture onto the UITexture, and end()
 * returns the atlas to the pool and unloads the texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// BG管理.
/// </summary>
public class BgObj : MonoBehaviour
{
	private bool is_end_ = false;
	private Texture texture_base_ = null;
	private UIAtlas atlas_ = null;

	[SerializeField]
	private GameObject body_ = null;
	[SerializeField]
	private UITexture texture_ = null;
	[SerializeField]
	private UISprite sprite_ = null;

	public bool is_end => is_end_;
	/// <summary>
	/// is_active toggles only the body child, not this object.
	/// </summary>
	public bool is_active{ get{ return body_.activeSelf; } set { body_.SetActive(value ); } }
	public Texture texture_base{ get{ return texture_base_;} set{ texture_base_ = value; } }

	public UISprite sprite => sprite_;

	IEnumerator loadTextureCoroutine( string file_path )
	{
		is_end_ = false;
		var res_req = Resources.LoadAsync<Texture>( file_path );
		/// ロードが完了するのを待つ。
		while( !res_req.isDone )
		{
			yield return null;
		}

		// A previously held texture is unloaded only after the new one has finished loading.
		if( texture_base_!=null )
		{
			Resources.UnloadAsset( texture_base_);
			texture_base_ = null;
		}
		texture_base_ = res_req.asset as Texture;

		is_end_ = true;
		yield return null;
	}

	IEnumerator loadAtlasCoroutine( string file_path )
	{
		is_end_ = false;
		var res_req = Resources.LoadAsync<GameObject>( file_path );

		/// ロードが完了するのを待つ。
		while( !res_req.isDone )
		{
			yield return null;
		}

		var atlas_prefab = res_req.asset as GameObject;
		// The atlas prefab is spawned from the Adventure pool and its UIAtlas is assigned to the
		// sprite; end() despawns it.
		var atlas_obj = GameSystem.instance.pool_system.Spawn("Adventure", atlas_prefab.transform, Vector3.zero, Quaternion.identity, null ).gameObject;
		atlas_ = atlas_obj.GetComponent<UIAtlas>();
		sprite_.atlas = atlas_;

		is_end_ = true;
		yield return null;
	}

	public void loadTexture( string file_path )
	{
		StartCoroutine(loadTextureCoroutine( file_path ));
	}
	public void loadAtlas( string file_path )
	{
		StartCoroutine(loadAtlasCoroutine( file_path ));
	}

	public void setSprite( string sprite_name )
	{
		sprite_.spriteName = sprite_name;	
	}
	public void setTexture()
	{
		texture_.mainTexture = texture_base_;
	}

	public void end()
	{
		is_end_ = false;
		if( atlas_!=null)
		{
			GameSystem.instance.pool_system.Despawn("Adventure",  atlas_.transform, 0.0f  );
			atlas_.gameObject.SetActive( false );
			atlas_ = null;
		}
		// Detaches the texture from the UITexture before the asset is unloaded.
		texture_.mainTexture = null;

		if( texture_base_ != null )
		{
			Resources.UnloadAsset( texture_base_);
			texture_base_ = null;
		}

		is_end_ = true;
	}
}
