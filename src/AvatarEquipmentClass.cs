/*
 * Keeps a runtime copy of an equipment entry and fills its pieces with GameObjects loaded from an
 * asset bundle. A copy is built from the AvatarEquipment asset or from another copy, and every
 * SetObject is cloned, so loaded objects land on the copy's own pieces. GetAssetsData() builds the
 * load request with AvatarEquipmentCallBack as its callback and arms ret_call_back. The callback
 * then matches loaded GameObjects to pieces by name. Release clears the objects and disarms any
 * pending callback.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

// 装備データ格納
[System.Serializable]

public class AvatarEquipmentClass {
	public string pass;
	public string enemy_model_name = string.Empty;
	public EnemySize enemy_size_type;
	public float model_size = 1f;
	public float model_offset = 0f;
	public float shadow_scale = 1f;
	public int id;
	public int set_face_id_;
	public int set_hair_id_;
	public bool face_active = true;
	public AvatarKind avatar_kind;

	/// <summary>
	/// True only between the parameterless GetAssetsData() and the first callback or Release; the
	/// callback ignores deliveries while it is false.
	/// </summary>
	bool ret_call_back;

	public List<SetObject> setObjectList = new List<SetObject>();

	// 初期化
	public AvatarEquipmentClass( AvatarEquipment eq ) {

		pass		    = eq.pass;
		enemy_size_type = eq.enemy_size_type;
		enemy_model_name = eq.enemy_model_name;
		model_size	    = eq.model_size;
		model_offset	    = eq.model_offset;
		shadow_scale    = eq.shadow_scale;
		id		    = eq.id;
		set_face_id_    = eq.set_face_id_;
		set_hair_id_    = eq.set_hair_id_;
		avatar_kind     = eq.avatar_kind;
		face_active     = eq.face_active;
		setObjectList.Clear();

		foreach ( var obj in eq.setObjectList ) {
			 setObjectList.Add( obj.Clone() );
		}
	}

	// 初期化
	public AvatarEquipmentClass( AvatarEquipmentClass eq ) {

		pass		    = eq.pass;
		enemy_size_type = eq.enemy_size_type;
		enemy_model_name = eq.enemy_model_name;
		model_size	    = eq.model_size;
		model_offset	    = eq.model_offset;
		shadow_scale    = eq.shadow_scale;
		id		    = eq.id;
		face_active     = eq.face_active;
		set_face_id_	= eq.set_face_id_;
		set_hair_id_    = eq.set_hair_id_;
		avatar_kind     = eq.avatar_kind;
		setObjectList.Clear();

		foreach ( var obj in eq.setObjectList ) {
			 setObjectList.Add( obj.Clone() );
		}
	}

	// 装備オブジェクトのアセット情報管理クラスを作る
	public AssetsDataLoad.AssetsData GetAssetsData( Action< AssetsDataLoad.AssetsData > call_back_ ) {
		AssetsDataLoad.AssetsData in_data = new AssetsDataLoad.AssetsData();
		// For an avatar_kind named K and a pass of P, the request points at folder
		// "AssetBundle/K/" with name P.
		in_data.path	   = "AssetBundle/" + avatar_kind.ToString() + "/";
		in_data.name	   = pass;
		in_data.is_platform = true;
		in_data.callback	= call_back_;

		return in_data;
	}

	// ダウンロード終了したか
	public bool is_downloaded {
		get {
                    // Starts true, so an empty setObjectList counts as downloaded; any piece
                    // without an object makes it false.
                    bool result = true;
		    foreach( var obj in  setObjectList ) {
				if( !obj.is_downloaded ) {
					result = false;
				}
		    }

                    return result;
		}
	}

	public GameObject setObject {
		get {
			// Needs at least one entry; returns the first piece's object, which is null until it
			// is loaded.
			return setObjectList[0].set_gameobject;
		}
	}

	// 開放
	public void Release() {
		ret_call_back = false;
		foreach( var obj in setObjectList ) {
			obj.set_gameobject = null;
		}
	}

	// 自身のコールバックでアセット情報管理クラスを作る
	public AssetsDataLoad.AssetsData GetAssetsData() {
		ret_call_back = true;
		return GetAssetsData( AvatarEquipmentCallBack );
	}

	// 読み込んだアセットを装備オブジェクトに設定
	public void AvatarEquipmentCallBack( AssetsDataLoad.AssetsData in_data ) {
		if( !ret_call_back ) {
			return;
		}
		ret_call_back = false;

		Dictionary< string, GameObject > object_dict = new Dictionary< string, GameObject >();
		foreach( var asset in in_data.assets_list ) {
			if( asset is GameObject ) {
				GameObject game_object = asset as GameObject;
				// Loaded GameObject names must be unique, since Dictionary.Add throws on a
				// repeated key; assets of other types are skipped.
				object_dict.Add( game_object.name, game_object );
			}
		}

		foreach( var obj in setObjectList ) {
			// A piece whose object_name is not found is logged and left unset, so is_downloaded
			// stays false.
			if( object_dict.ContainsKey( obj.object_name ) ) {
				obj.set_gameobject = object_dict[ obj.object_name ];
			} else {
				Debug.LogError( obj.object_name + " が " + in_data.path + in_data.name + " の中に含まれてません" );
			}
		}

		object_dict.Clear();
	}
}

/// <summary>
/// One attachable piece: asset object name, locator kind, and local angle and position, plus the
/// object loaded for it at runtime.
/// </summary>
[System.Serializable]
public class SetObject {
   public string	   object_name;
	GameObject set_obj;
	public Vector3 set_angle = Vector3.zero;
	public Vector3 set_position = Vector3.zero;
	public LocatorKind set_kind;

	/// <summary>
	/// Copies the placement data but not the loaded object, so a clone starts with is_downloaded
	/// false.
	/// </summary>
	public SetObject Clone() {
		var result = new SetObject()  {
			object_name = this.object_name ,
			set_kind = this.set_kind ,
			set_angle = this.set_angle ,
			set_position = this.set_position ,
		};
		return result;
	}

	public bool is_downloaded {
		get {
			return ( set_obj != null );
		}
	}

	public GameObject set_gameobject {
		get {
			return set_obj;
		}
		set {
			set_obj = value;
		}
	}
}
