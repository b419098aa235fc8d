/*
 * Loads a character's or an enemy's avatar parts as coroutines, builds them into a live model
 * under this GameObject, shows emotion icons over the head, and later returns everything to the
 * pool or destroys it. A load entry such as loadCoroutine picks an AvatarParam and runs load,
 * which builds AvatarEquipmentClass entries, applies hair and face overrides, queues any downloads
 * and waits for them and for the animator controller. CharacterInitialize must come next: it
 * spawns body, face, hair and accessories, then wires spring bones, shadow, head look and a motion
 * control chosen by ControlType. is_load_ is the shared readiness flag, and CharacterDespawn and
 * Release undo initialization and loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterResourcesManager : MonoBehaviour {
	//表情用オブジェクトリスト
	public Dictionary<int, EmotionalControl>	icon_list = new Dictionary<int, EmotionalControl>();
	//表情削除用コルーチンリスト
	private Dictionary<int, IEnumerator>		icon_coroutine_list = new Dictionary<int, IEnumerator>();

	public enum ControlType
	{
		Normal,
		Battle,
		View,
		Enemy
	}

	public enum ShadarQuality
	{
		kBattle,
		kBase,
		kTalk,
		kDebugView,
	}

	/// <summary>
	/// Resources path of the prefab that SetShadow instantiates.
	/// </summary>
	const	string	shadow_pass = "Prefabs/Battle/BlobShadow";

	public	RuntimeAnimatorController		body_ctrl_;
	public	ShadowContorol					shadow_contorol;
	public	AttackParamBase					animators_ctrl;

	public	List<Transform>					accessories_list = new List<Transform> ();
	public	List<AvatarEquipmentClass>		equipment_list = new List<AvatarEquipmentClass> ();

	public	Animator						animator;
	public	Animator						f_anim;

	public	ShadarQuality 					shader_high = ShadarQuality.kBase;
	public	FaceControl						face_control;

	/// <summary>
	/// Pool tag used for every spawn and despawn of this character's parts. Despawns always use the
	/// current value, so change it with SetTagName only before anything is spawned.
	/// </summary>
	private	string							tag_name_ = "Character";
	/// <summary>
	/// Set by load and loadEnemy; CharacterInitialize copies it into character_id, so CharacterID
	/// changes only when a loaded model is initialized.
	/// </summary>
	private	int								resources_character_id;
	private int								character_id;

	AvatarEquipmentClass					body_avatar;
	AvatarEquipmentClass					hair_avatar;
	AvatarEquipmentClass					face_avatar;

	public	List<Transform>					hair_tf = new List<Transform>();
	List<Transform>							equipment_tf_list = new List<Transform>();

	/// <summary>
	/// Name of the body prefab now spawned. CharacterInitialize compares it with the newly loaded
	/// body to decide whether the body can be kept; CharacterDespawn clears it.
	/// </summary>
	string									set_body_tf_name_;

	public	Transform						body_tf;
	public	Transform						face_tf;

	//IDLE表情スクリプト
	private	FaceResourceReference			face_resource_reference;
	//モデルの一部を見るスクリプト
	private HeadLookController				head_look_controller_;
	//カメラ位置へ目を向けるスクリプト
	private LookCameraEye					look_camera_eye_;

	private	SpringBoneInitializer			spring_bone_initializer_;
	private	PoolSystem						pool_system_;
	private	Transform						chara_pool_transform ;

	/// <summary>
	/// Chosen per CharacterInitialize call; decides whether parts go back to the pool or are
	/// destroyed with Destroy.
	/// </summary>
	private bool							use_pool_system_ = true;

	//モーション
	private	MotionControlBase				motion_control_;

	private ModelPrefabLoader				prefab_loader_;

	/// <summary>
	/// False while a load coroutine runs and after CharacterDespawn; true once a load finishes or
	/// CharacterInitialize completes.
	/// </summary>
	bool									is_load_;
	private	Transform						body_root_transform_;

	/// <summary>
	/// order_ctrl_ is assigned only in CharacterInitialize, so call this after it.
	/// </summary>
	public void SetSwitchOrderControl()
	{
		order_ctrl_.game_system_ = GameSystem.instance;
	}

	/// <summary>
	/// Reads body_avatar, which is null before the first load and after Release.
	/// </summary>
	public	float							body_off_set
	{
		get{return body_avatar.model_offset;}}

	public void SetViewModeAnimatorController()
	{
		animator.SetBool( "View", true );
	}

	public	Transform						body_root_transform
	{
		get{return body_root_transform_;}
	}

	public	float							model_size
	{
		get
		{
			return body_avatar.model_size;
		}
	}


	public	int CharacterID
	{
		get{return character_id;}
	}

	public	FaceResourceReference			face_resource
	{
		get{return face_resource_reference;}
	}

	public SpringBoneInitializer			spring_bone_initializer
	{
		get {return spring_bone_initializer_;}
	}

	private	Vector3			anchor_pos = Vector3.zero;
	private	Transform		look_angle_root_;
	private	Transform		look_angle_anchor_;

	List<SkinnedMeshRenderer>					body_meshs_ = new List<SkinnedMeshRenderer>();
	Dictionary<Transform, SpringBoneSetter>		spring_bone_setter_dic_ = new Dictionary<Transform, SpringBoneSetter>();

	public ModelPrefabLoader				prefab_loader
	{
		get {return prefab_loader_;}
	}

	public MotionControlBase				motion_control
	{
		get {return motion_control_;}
	}

	/// <summary>
	/// The angle properties forward to the head look controller; without one, setting does nothing
	/// and getting returns 0.
	/// </summary>
	public	float							AngleH
	{
		set{ if( head_look_controller_ != null) head_look_controller_.AngleH = value; }
		get{ if( head_look_controller_ != null) return head_look_controller_.AngleH; return 0.0f;}
	}
	public	float							AngleV
	{
		set{ if( head_look_controller_ != null) head_look_controller_.AngleV = value; }
		get{ if( head_look_controller_ != null) return head_look_controller_.AngleV; return 0.0f;}
	}

	public	float							AngleZ
	{
		set{ if( head_look_controller_ != null) head_look_controller_.AngleZ = value; }
		get{ if( head_look_controller_ != null) return head_look_controller_.AngleZ; return 0.0f;}
	}

	public	Vector3							target_positon
	{
		// Unlike the angle properties, this getter has no null check and needs a head look
		// controller.
		get{return head_look_controller_.target_positon;}
	}

	public	Vector2							LookCameraDelta
	{
		set{ if (look_camera_eye_ != null) look_camera_eye_.m_LookCameraDelta = value; }
		get{ if (look_camera_eye_ != null) return look_camera_eye_.m_LookCameraDelta; return Vector2.zero; }
	}

	public	ShadowContorol					ShadowCtrl
	{
		get	{return shadow_contorol;}
	}

	public	int								EquipmentCount
	{
		get
		{
			// Counts transforms spawned through SetEquipment, not the entries in equipment_list.
			return equipment_tf_list.Count;
		}
	}

	public bool	is_load
	{
		get { return is_load_; }
	}

	public	void	SetTagName( string set_tag )
	{
		// Also creates or fetches the pool tag and moves chara_pool_transform to that tag's spawn
		// pool, where despawned parts are parked.
		tag_name_ = set_tag;
		chara_pool_transform = pool_system_.CreateTag( tag_name_ ).spawn_pool_.transform;
	}

	public void SetFaceCheekPower( float power )
	{
		if( face_resource_reference != null )
		{
			face_resource_reference.cheek_power = power;
		}
	}

	//装備追加
	public Transform SetEquipment( Transform eq )
	{
		// Spawned with no parent at the origin; the list lets EquipmentDespawn and
		// DespawnEquipment return it later.
		Transform set_trs = Spawn( eq );
		equipment_tf_list.Add( set_trs );

		// Every spring bone setter in the new object is registered with the initializer and
		// recorded by its transform so it can be unregistered on despawn. The ContainsKey check
		// keeps a repeated transform from making Dictionary.Add throw. spring_bone_initializer is
		// set only by CharacterInitialize, so that must run first.
		SpringBoneSetter[]	set_list = set_trs.GetComponentsInChildren<SpringBoneSetter>();
		foreach( SpringBoneSetter set in set_list)
		{
			spring_bone_initializer.SetSpringBoneSetter( set );
			if( !spring_bone_setter_dic_.ContainsKey( set.transform ))
			{
				spring_bone_setter_dic_.Add( set.transform, set );
			}
		}

		return set_trs;
	}

	//簡易ロード
	public	void	DebugLoad( Transform body, Transform hair, Transform face, RuntimeAnimatorController ctrl )
	{
		// Builds the avatars by hand from blank AvatarEquipment assets, each with a single
		// SetObject that points at the given object, so CharacterInitialize can run without the
		// data system. The hair goes to the Head locator.
		body_avatar = new AvatarEquipmentClass (ScriptableObject.CreateInstance<AvatarEquipment> ());

		List<SetObject> bl = body_avatar.setObjectList;
		SetObject sob = new SetObject ();
		sob.set_gameobject = body.gameObject;
		bl.Add (sob);


		// Hair and face are optional; when one is null, its field keeps whatever avatar it held
		// before.
		if( hair != null )
		{
			hair_avatar = new AvatarEquipmentClass (ScriptableObject.CreateInstance<AvatarEquipment> ());

			List<SetObject> hl = hair_avatar.setObjectList;
			sob = new SetObject ();
			sob.set_gameobject = hair.gameObject;
			sob.set_kind = LocatorKind.Head;
			hl.Add (sob);
		}

		if( face != null )
		{
			face_avatar = new AvatarEquipmentClass (ScriptableObject.CreateInstance<AvatarEquipment> ());

			List<SetObject> fl = face_avatar.setObjectList;
			sob = new SetObject ();
			sob.set_gameobject = face.gameObject;
			fl.Add (sob);
		}

		body_ctrl_ = ctrl;
	}

	#region DataLoad
	/// <summary>
	/// The inner load coroutine now running. Each public entry stops it before starting another,
	/// and it is reset to null when it completes.
	/// </summary>
	private	IEnumerator	load_col;
	public	IEnumerator	loadCoroutine(int in_character_id, ControlType control = ControlType.Normal)
	{
		if (load_col != null)
			StopCoroutine (load_col);

		is_load_ = false;

		DataSystem data_system = GameSystem.instance.data_system;
		AvatarParam avatar_data = null;

		// View mode reads the view-mode avatar. Otherwise the user's avatar is used unless avatars
		// are disabled and this is a Battle load; only that case falls back to the avatar of the
		// costume set the character has equipped.
		if( control == ControlType.View )
		{
			avatar_data = data_system.user_param.get_view_mode_avatar_data ( in_character_id );
		}
		else
		{
			if ( data_system.user_param.avatar_enable || control != ControlType.Battle )
			{
				avatar_data = data_system.user_param.get_avatar_data ( in_character_id );
			}
			else
			{
				int body_id = data_system.user_param.get_costume_instance_data( data_system.user_param.get_character_data ( in_character_id ).instance_costume_id ).id;
				avatar_data = data_system.dictionary_data_system.GetCostumesetDictionary ( body_id ).GetAvatarParam ();
			}
		}

		// is_load_ turns true only after the inner coroutine runs to the end; if it is stopped by
		// a newer load, this outer coroutine never resumes.
		load_col = load(avatar_data, control);
		yield return StartCoroutine( load_col );

		is_load_ = true;
		load_col = null;
	}

	/// <summary>
	/// Same as the other overload, but the caller supplies the avatar and, for Battle, may pass the
	/// weapon.
	/// </summary>
	public IEnumerator loadCoroutine ( AvatarParam avatar_data, ControlType control, DictionaryWeapon weapon_data )
	{
		if (load_col != null)
			StopCoroutine (load_col);

		is_load_ = false;

		load_col = load ( avatar_data, control, weapon_data );
		yield return StartCoroutine( load_col );

		is_load_ = true;
		load_col = null;
	}

	IEnumerator	load(AvatarParam avatar_data, ControlType control, DictionaryWeapon weapon_data = null)
	{
		// A clone is used because the hair and face overrides below write into it; the caller's
		// AvatarParam stays unchanged.
		AvatarParam set_avatar = avatar_data.Clone ();
		resources_character_id = set_avatar.character_id;

		DataSystem data_system = GameSystem.instance.data_system;
		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;
		ResourcesAvatar avatar_dictionary = data_system.resources_data_system.GetCharacterAvatarDictionary ( resources_character_id );

		// The previous avatars are released before new ones are created, so no earlier part is
		// kept through a load.
		Release ();

		#region 全身ロード
		try
		{
			body_avatar = new AvatarEquipmentClass (avatar_dictionary.body_data_dictionary[set_avatar.body_id]);
		}
		catch(System.Collections.Generic.KeyNotFoundException )
		{
			string log = set_avatar.body_id + " is KeyNotFound!\nKeys = [\n";
			foreach (KeyValuePair<int, AvatarEquipmentClass> data in avatar_dictionary.body_data_dictionary)
			{
				log += data.Key + "\n";
			}
			log += "]";
			Debug.LogError( log );
		}
		#endregion

		List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData>();
		#region 衣装ロード
		// Shaders, any character spawn unload in progress, and emotion assets must all be ready
		// before the parts are checked and queued, each polled once a frame.
		GameSystem.instance.common_resources.ShadarLoad ();
		while (!GameSystem.instance.common_resources.shadar_loaded) {
			yield return null;
		}

		while (GameSystem.instance.common_resources.character_spawn_unload_) {
			yield return null;
		}

		GameSystem.instance.emotional_manager.LoadEmotional ();
		while (!GameSystem.instance.emotional_manager.is_load) {
			yield return null;
		}

		// CheckSpawnedObject first swaps in pooled prefabs; only parts that still report not
		// downloaded are queued for loading.
		if (!CheckSpawnedObject (body_avatar)) {
			data_list.Add (body_avatar.GetAssetsData ());
		}

		equipment_list.Clear();
		// Non-battle loads start the personality animator controller now and wait for it at the
		// end. Battle loads instead put the weapon in equipment_list as its first entry and use
		// the weapon kind's controller.
		if( control != ControlType.Battle )
		{
			CharacterPersonality personality = data_system.dictionary_data_system.GetCharacterDictionary(resources_character_id).personality;
			
			CharacterCommonResources common_resources = GameSystem.instance.common_resources;
			common_resources.AnimatorControlerLoad ( personality );
		}
		else
		{
			// With no weapon given, it is looked up from the weapon instance the character has
			// equipped.
			if( weapon_data == null )
			{
				long instance_id = data_system.user_param.get_character_data ( resources_character_id ).instance_weapon_id;
				int weapon_master_id = data_system.user_param.get_weapon_instance_data ( instance_id ).id;
				weapon_data = data_system.dictionary_data_system.GetWeaponDictionary ( weapon_master_id );
			}

			int wep_id = weapon_data.weapon_id;
			equipment_list.Add( new AvatarEquipmentClass (data_system.resources_data_system.GetWeaponAvaterData ( wep_id )));

			//当たり判定用武器アニメーションコントローラロード
			data_system.battle_data_system.resources_manager_.AnimatorControlerLoad ( weapon_data.weapon_kind );

			animators_ctrl = data_system.battle_data_system.resources_manager_.weapon_anim_dic [ weapon_data.weapon_kind ];
		}


		#region SetHariIDを持っている場合ヘアースタイル変更
		// Override order: the body's set hair and face ids first, then each accessory in list
		// order, so a later one wins. For example, body set hair 3 and a hair_style accessory with
		// set hair 7 gives hair_id 7.
		if ( body_avatar.set_hair_id_ > 0 )
		{
			set_avatar.hair_id = body_avatar.set_hair_id_;
		}
		#endregion

		#region SetFaceIDを持っている場合フェイススタイル変更
		if ( body_avatar.set_face_id_ > 0 )
		{
			set_avatar.face_id = body_avatar.set_face_id_;
		}
		#endregion


		#region アクセサリーロード
		foreach ( int accessory_id_ in set_avatar.accessories_id_list )
		{
			AvatarEquipmentClass avatar_e_data = new AvatarEquipmentClass( avatar_dictionary.accessory_data_list_data_dictionary[accessory_id_] );
			equipment_list.Add( avatar_e_data );

			#region 髪型SetIDを持っている場合ヘアースタイル変更

			// An accessory changes the hairstyle only when its dictionary entry marks hair_style;
			// a face override needs only a positive set id.
			if( data_system.dictionary_data_system.GetAccessoryDictionary( accessory_id_ ).hair_style )
			{
				if( avatar_e_data.set_hair_id_ > 0 )
				{
					set_avatar.hair_id = avatar_e_data.set_hair_id_;
				}
			}

		#endregion

		#region 顔SetIDを持っている場合フェイススタイル変更

			if ( avatar_e_data.set_face_id_ > 0 )
			{
				set_avatar.face_id = avatar_e_data.set_face_id_;
			}

			#endregion
		}
		#endregion

		#region FaceLoad
		// Looked up only after all overrides, so it reflects the final face_id.
		face_avatar = new AvatarEquipmentClass (avatar_dictionary.face_data_dictionary[set_avatar.face_id]);
		if (!CheckSpawnedObject (face_avatar)) {
			data_list.Add (face_avatar.GetAssetsData ());
		}

		foreach( AvatarEquipmentClass avatar_e_data in equipment_list )
		{
			try
			{
				// Entries with an empty setObjectList have nothing to download and are skipped; a
				// NullReferenceException here is logged and that entry is skipped.
				if( !CheckSpawnedObject( avatar_e_data ) && avatar_e_data.setObjectList.Count > 0 )
				{
					data_list.Add( avatar_e_data.GetAssetsData() );
				}
			}
			catch( System.NullReferenceException e )
			{
				Debug.Log ( e );
			}
		}
		#endregion

		#region HairLoad
		// Hair is resolved last, after every override that can change hair_id.
		hair_avatar = new AvatarEquipmentClass (avatar_dictionary.hair_data_list_data_dictionary[set_avatar.hair_id]);
		if (!CheckSpawnedObject (hair_avatar)) {
			data_list.Add (hair_avatar.GetAssetsData ());
		}
		#endregion
		#endregion

		foreach (AssetsDataLoad.AssetsData data in data_list) {
			// Downloads run on the shared coroutine manager, while loadEnemy starts them on this
			// component.
			GameSystem.instance.coroutine_manager.Run (assets_data_load.loadAsset (data));
		}
		// After one frame, all queued items are polled every frame until each reports is_end. An
		// empty list leaves at once.
		yield return null;
		while ( true )
		{
			bool is_end = true;
			foreach ( AssetsDataLoad.AssetsData data in data_list )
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
			else
			{
				yield return null;
			}
		}

		if( control != ControlType.Battle )
		{
			// Waits for the controller whose load was started earlier for this personality, then
			// takes it as the body controller. Battle waits for the weapon controller instead,
			// which CharacterInitialize assigns.
			CharacterPersonality personality = data_system.dictionary_data_system.GetCharacterDictionary(resources_character_id).personality;
			CharacterCommonResources common_resources = GameSystem.instance.common_resources;
			while (  !common_resources.controlor_load_flag_dic_[personality] )
			{
				yield return null;
			}
			body_ctrl_ = common_resources.controlor_dic_[personality];
		}
		else
		{
			while ( !animators_ctrl.is_loaded )
			{
				yield return null;
			}
		}
	}

	//キャラロードの際、装備にデータを受け取る
	private bool	CheckSpawnedObject(AvatarEquipmentClass equipment)
	{
		// Each part whose object name is found among the pooled prefabs for this tag gets that
		// prefab as its object. Returns the equipment's downloaded state; true means it needs no
		// download.
		foreach (SetObject set_obj in equipment.setObjectList) {
			Transform poolobj = pool_system_.GetPoolPrefab (tag_name_, set_obj.object_name);
			if (poolobj != null) {
				set_obj.set_gameobject = poolobj.gameObject;
			}
		}

		return equipment.is_downloaded;
	}

	public IEnumerator	loadEnemyCoroutine ( int enemy_id )
	{
		if (load_col != null)
			StopCoroutine (load_col);

		is_load_ = false;

		load_col = loadEnemy ( enemy_id );
		yield return StartCoroutine( load_col );

		is_load_ = true;
		load_col = null;
	}

	public	IEnumerator	loadEnemy ( int enemy_id )
	{
		// Unlike load, this sets is_load_ itself, so it also works when started directly instead
		// of through loadEnemyCoroutine.
		is_load_ = false;

		resources_character_id = enemy_id;

		DataSystem data_system = GameSystem.instance.data_system;
		AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;

		#region 全身ロード

		List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData>();
		GameSystem.instance.common_resources.ShadarLoad ();
		while (!GameSystem.instance.common_resources.shadar_loaded) {
			yield return null;
		}
		
		var enemy_model = new AvatarEquipmentClass (data_system.resources_data_system.GetEnemyModel(resources_character_id));

		// The model from the data system is wrapped once more, so body_avatar is its own
		// AvatarEquipmentClass instance.
		body_avatar = new AvatarEquipmentClass (enemy_model);

		if (!CheckSpawnedObject (body_avatar)) {
			data_list.Add (body_avatar.GetAssetsData ());
		}

		// Takes the hundreds and thousands digits of the id: 12345 / 100 = 123, and 123 % 100 =
		// 23. That value keys the enemy animator controller.
		int model_id = ( resources_character_id / 100) % 100;

		data_system.battle_data_system.resources_manager_.AnimatorControlerLoad ( model_id );
		animators_ctrl = data_system.battle_data_system.resources_manager_.enemy_anim_dic[model_id];

		foreach (AssetsDataLoad.AssetsData data in data_list) {
			StartCoroutine (assets_data_load.loadAsset (data));
		}

		while ( true )
		{
			bool is_end = true;
			foreach ( AssetsDataLoad.AssetsData data in data_list )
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
			else
			{
				yield return null;
			}
		}

		// The body may be ready before its controller, so both waits are needed before is_load_ is
		// set.
		while ( !animators_ctrl.is_loaded )
		{
			yield return null;
		}

		is_load_ = true;
		#endregion
	}

	#endregion

	//汎用オブジェクトスポーン
	public	Transform	Spawn( Transform trs, Vector3 pos, Transform parent = null )
	{
		Transform set_trs;

		if( use_pool_system_ )
		{
			set_trs = pool_system_.Spawn ( tag_name_, trs, Vector3.zero, Quaternion.identity, parent );
			// The pool spawns at the origin, so the local values are set afterwards; the same
			// three lines in the other branch override the world pose kept by setting parent.
			set_trs.localPosition = pos;
			set_trs.localRotation = Quaternion.identity;
			set_trs.localScale = Vector3.one;
		}
		else
		{
			set_trs = Instantiate ( trs );
			set_trs.parent = parent;
			set_trs.localPosition = pos;
			set_trs.localRotation = Quaternion.identity;
			set_trs.localScale = Vector3.one;
		}

		return set_trs;
	}

	public	Transform	Spawn( GameObject obj, Vector3 pos, Transform parent = null )
	{
		return Spawn ( obj.transform, pos, parent );
	}

	public	Transform	Spawn( Transform trs, Transform parent = null )
	{
		return Spawn (trs, Vector3.zero, parent);
	}

	public	Transform	Spawn( GameObject obj, Transform parent = null )
	{
		return Spawn (obj, Vector3.zero, parent);
	}

	public	void	DespawnEquipment( Transform target )
	{
		// With pooling on, only a target held in equipment_tf_list is despawned and parked under
		// the pool transform. The loop breaks right after Remove, because continuing to enumerate
		// a modified list throws. Without pooling, the target is destroyed.
		if (use_pool_system_ && pool_system_ != null) {
			foreach (Transform trs in equipment_tf_list) {
				if (trs == target) {
					pool_system_.Despawn (tag_name_, trs);
					trs.parent = chara_pool_transform;

					equipment_tf_list.Remove (trs);
					spring_bone_setter_dic_.Remove (trs);

					break;
				}
			}
		} else {
			Destroy ( target.gameObject );
		}
	}


	private	Transform	SetObject( SetObject obj_param )
	{
		// The parent is the child named after set_kind, for example "Head" for LocatorKind.Head.
		// The object is spawned at set_position, turned to set_angle, and given the Character
		// layer and shaders.
		Transform set_trs = Utility.GetChildTrans (transform, obj_param.set_kind.ToString());
		Transform set_obj = Spawn ( obj_param.set_gameobject.transform, obj_param.set_position, set_trs );
		set_obj.localEulerAngles = obj_param.set_angle;

		Utility.SetLayerAll( set_obj, LayerMask.NameToLayer( "Character" ));
		Utility.FindSetShader (set_obj);

		return set_obj;
	}

	private UpdateOrderController					order_ctrl_;
	#region Model



	public void CharacterInitialize( ControlType control = ControlType.Normal, bool use_pool_system = true, bool dev = false )
	{
		// Needs a finished load, since body_avatar is dereferenced right away.
		character_id = resources_character_id;

		use_pool_system_ = use_pool_system;

		CharacterCommonResources com_resources = GameSystem.instance.common_resources;

		// If the new body uses the same prefab name as the one spawned, the body and its animator,
		// root and meshes are kept, and only equipment, hair and face are swapped. Otherwise
		// everything is despawned and the body is spawned anew.
		if (set_body_tf_name_ == body_avatar.setObject.name) {
			EquipmentDespawn ();
			HairDespawn ();
			FaceDespawn ();
		} else {
			CharacterDespawn ();

			//リセット
			body_tf = Spawn (body_avatar.setObject, Vector3.zero, transform);
			set_body_tf_name_ = body_avatar.setObject.name;

			// Offsets the body along this object's local forward axis by the avatar's
			// model_offset.
			body_tf.localPosition = Vector3.forward * body_avatar.model_offset;

			Utility.FindSetShader ( body_tf );

			animator = body_tf.GetComponent<Animator>();
			animator.enabled = true;

			// Root motion is turned off, so animation does not move the body transform.
			if (animator.applyRootMotion) {
				animator.applyRootMotion = false;
			}

			// The root is the first direct child whose name contains "root" or "Root"; if none
			// does, it stays null after a full respawn.
			foreach (Transform effect_trs in body_tf) {
				if (effect_trs.name.Contains ("root")) {
					body_root_transform_ = effect_trs;
					break;
				}

				if( effect_trs.name.Contains( "Root" ))
				{
					body_root_transform_ = effect_trs;
					break;
				}
			}

			body_meshs_.Clear ();
			body_meshs_.AddRange ( body_tf.GetComponentsInChildren<SkinnedMeshRenderer>() );
		}

		string head_name = "Head";
		Transform head_tf = Utility.GetChildTrans ( body_tf, head_name);

		// The head and its parent are zeroed so the face is attached on a neutral pose. Hair and
		// face are attached only when the Head bone exists and both avatars are present.
		if (head_tf != null) {
			Vector3 default_value = Vector3.zero;

			head_tf.localEulerAngles = default_value;
			head_tf.parent.localEulerAngles = default_value;

			//髪の毛　・　Faceロード
			if (hair_avatar != null && face_avatar != null) {
				foreach ( SetObject set_object in hair_avatar.setObjectList )
				{
					hair_tf.Add (SetObject (set_object));
				}

				face_tf = Spawn (face_avatar.setObject, Vector3.zero, head_tf);

				//足りなければAddコンポーネント
				face_resource_reference = face_tf.GetComponent<FaceResourceReference>();
				// Face prefabs lacking this component get one added and initialized, so
				// face_resource_reference is never null past this point.
				if( face_resource_reference == null )
				{
					face_resource_reference = face_tf.gameObject.AddComponent<FaceResourceReference>();

					face_resource_reference.Init();
				}

				Utility.SetLayerChildrens (face_tf, LayerMask.NameToLayer ("Character"));
				Utility.FindSetShader (face_tf);

				f_anim = face_tf.GetComponent<Animator> ();
				f_anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
			}
		}

		// Spring bones are set up from body_tf, then the prefab loader's locators are reset before
		// accessories are placed from equipment_list.
		SetSpringBone ();
		if (prefab_loader_ != null) {
			prefab_loader_.LocatorReset ();
		}
		SetAccessories ();

		// Any earlier motion control is destroyed; each branch below adds a new one.
		if (motion_control_ != null) {
			Destroy (motion_control_);
		}

		// The shadow is kept while the body is reused, because only CharacterDespawn destroys it.
		if (shadow_contorol == null)
		{
			SetShadow ();
		}

		order_ctrl_ = gameObject.GetComponent<UpdateOrderController>();
		if( order_ctrl_ == null )
		{
			order_ctrl_ = gameObject.AddComponent<UpdateOrderController>();
		}

		// Cleared here; only HeadLookInit sets it again, so only Normal and View with a character
		// face get head look updates.
		order_ctrl_.HeadLookUpdate = null;
		switch (control)
		{
		case ControlType.Normal:
			{
				//見る行動
				if (face_resource_reference != null && face_resource_reference.character_face) {
					HeadLookInit ( head_tf );
					head_look_controller_.overrideAnimation = true;
				}
				motion_control_ = gameObject.AddComponent<MotionControl> ();
				motion_control_.override_idle_face_smile = true;

				animator.runtimeAnimatorController = body_ctrl_;

				animator.SetBool ( "View", false );
			}
			break;
		// Battle and Enemy use the battle shader quality; with dev set, they get a view motion and
		// the body controller instead of the battle motion setup.
		case ControlType.Battle:
		case ControlType.Enemy:
			{
				shader_high = ShadarQuality.kBattle;

				head_look_controller_ = body_tf.gameObject.GetComponent<HeadLookController>();
				if( head_look_controller_ != null )
				{
					head_look_controller_ = null;
				}

				if (!dev) {
					//移動用スクリプト
					motion_control_ = gameObject.AddComponent<BattleModelMotionControl> ();

					// An Enemy whose animator already has a controller keeps it. Every other case
					// gets the loaded motion controller, and body_ctrl_ is updated to match.
					if( animator.runtimeAnimatorController == null || control != ControlType.Enemy )
					{
						//アニメーションがあるなら絶対変えるな
						animator.runtimeAnimatorController = body_ctrl_ = animators_ctrl.motion_controller_; //パラメータ用には変更する
					}

					// FaceControl is added when missing and linked to the new battle motion
					// control.
					face_control = body_tf.gameObject.GetComponent<FaceControl> ();
					if (face_control == null) {
						face_control = body_tf.gameObject.AddComponent<FaceControl> ();
					}
					face_control.ctrl = motion_control_ as BattleModelMotionControl;
				} else {
					motion_control_ = gameObject.AddComponent<ViewMotionControl> ();
					animator.runtimeAnimatorController = body_ctrl_;
				}

				motion_control_.override_idle_face_smile = false;
			}
			break;

		case ControlType.View:
			{
				if (face_resource_reference != null && face_resource_reference.character_face) {
					HeadLookInit ( head_tf );
					head_look_controller_.overrideAnimation = true;
				}
				motion_control_ = gameObject.AddComponent<ViewMotionControl> ();
				motion_control_.override_idle_face_smile = false;

				animator.runtimeAnimatorController = body_ctrl_;
			}
			break;
		}

		// Non-enemy models get the chosen shader quality, zero cheek power and the Character
		// layer. The face stays visible only if no equipment entry turns face_active off.
		if (control != ControlType.Enemy) {
			SetShadarQuality (shader_high);
			SetFaceCheekPower ( 0.0f );
			Utility.SetLayerChildrens (body_tf, LayerMask.NameToLayer ("Character"));

			bool face_active = true;
			foreach (AvatarEquipmentClass avatar_e in equipment_list) {
				if (!avatar_e.face_active)
					face_active = false;
			}
			face_tf.gameObject.SetActive (face_active);
		} else {
			// Enemies keep their shader quality but get the enemy variant of each body shader, and
			// they use the Enemy layer.
			foreach (SkinnedMeshRenderer skin in body_meshs_) {
					skin.material.shader = com_resources.get_enemy_shader ( skin.material.shader );
			}
			Utility.SetLayerChildrens (body_tf, LayerMask.NameToLayer ("Enemy"));
		}

		if( animator.cullingMode != AnimatorCullingMode.AlwaysAnimate )
			animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

		// The motion control uses the shadow object as its body root, with the body model and
		// animator attached.
		shadow_contorol.fixed_height = true;
		motion_control_.bodyRootTransform = shadow_contorol.transform;
		motion_control_.modelTransform = body_tf;
		motion_control_.animator = animator;

		animator.speed = 1.0f;
		if( f_anim != null )
		{
			motion_control_.face_animator_ = f_anim;
			f_anim.speed = 1.0f;
		}
		// Spring bone positions are reset last, after the model has been placed and posed.
		SpringBonePositionReset ();

		is_load_ = true;
	}

	/// <summary>
	/// Replaces shaders on body meshes, on every mesh under each hair object, and, for a character
	/// face, on face materials whose shader name contains "face" or "body". Other face materials
	/// are left alone.
	/// </summary>
	public	void	SetShadarQuality( ShadarQuality quality )
	{
		CharacterCommonResources com_resources = GameSystem.instance.common_resources;

		foreach (SkinnedMeshRenderer skin in body_meshs_) {
			skin.material.shader = com_resources.get_body_shader (quality, skin.material.shader);
		}

		foreach (Transform hair in hair_tf) {
			foreach (SkinnedMeshRenderer mesh in hair.GetComponentsInChildren<SkinnedMeshRenderer> ()) {
				mesh.material.shader = com_resources.get_body_shader (quality, mesh.material.shader);
			}
		}

		if (face_tf != null) {
			if (face_resource_reference.character_face) {
				foreach (Material mat in face_resource_reference.face_mesh.materials) {
					if (mat.shader.name.Contains ("face")) {
						mat.shader = com_resources.get_face_shader (quality);
					}
					else if (mat.shader.name.Contains ("body")) {
						mat.shader = com_resources.get_body_shader (quality, mat.shader);
					}
				}
			}
		}
	}


	public	void	SpringBonePositionReset()
	{
		if (spring_bone_initializer_ != null) {
			spring_bone_initializer_.manager.PositionReset ();
		}
	}

	public	void	HeadLookAngle( float angle )
	{
		LookAngleRootInit ();

		// The anchor sits one unit ahead of the root, so the yaw picks the look direction; for
		// example, 90 turns the local forward (0,0,1) to (1,0,0). LateUpdate keeps the anchor at
		// face height.
		look_angle_root_.localEulerAngles = new Vector3 ( 0.0f, angle, 0.0f );

		if (head_look_controller_ != null) {
			head_look_controller_.target = look_angle_anchor_;
		}
	}

	public	void	EyeLookAngle( float angle )
	{
		LookAngleRootInit ();

		look_angle_root_.localEulerAngles = new Vector3 ( 0.0f, angle, 0.0f );

		if (look_camera_eye_ != null) {
			look_camera_eye_.target = look_angle_anchor_;
		}
	}

	public	void	HeadLook( Transform target )
	{
		if (head_look_controller_ != null) {
			head_look_controller_.target = target;
		}
	}

	public	void	HeadLook( Vector3 target_world_pos )
	{
		if (head_look_controller_ != null) {
			// Passes a new Vector3 built from the given coordinates.
			head_look_controller_.target_positon = new Vector3(target_world_pos.x, target_world_pos.y, target_world_pos.z );
		}
	}

	public	void	EyeLook( Transform target )
	{
		if( look_camera_eye_ != null )
		{
			look_camera_eye_.target = target;
		}
	}

	public	void	EyeLook( Vector3 target_world_pos )
	{
		if( look_camera_eye_ != null)
		{
			look_camera_eye_.target_positon = target_world_pos;
		}
	}

	void LookAngleRootInit()
	{
		// Created on first use under this object; CharacterDespawn destroys it, so it is rebuilt
		// after a respawn.
		if (look_angle_root_ == null) {
			look_angle_root_ = new GameObject ("look_root").transform;
			look_angle_anchor_ = new GameObject ("look_angle").transform;
			look_angle_root_.SetParent (transform, false);
			look_angle_anchor_.SetParent (look_angle_root_, false);

			look_angle_anchor_.localPosition = new Vector3 (0.0f, 0.0f, 1.0f);
		}
	}

	HeadLookController	HeadLookInit( Transform head_trs )
	{
		// A controller already on the body is reused with its angles reset. A new one gets one
		// segment that bends the head bone only, within fixed limits. Needs order_ctrl_ and
		// face_tf, both set earlier in CharacterInitialize.
		head_look_controller_ = body_tf.gameObject.GetComponent<HeadLookController>();
		if (head_look_controller_ == null)
		{
			head_look_controller_ = body_tf.gameObject.AddComponent<HeadLookController>();

			head_look_controller_.segments = new BendingSegment[1];
			head_look_controller_.rootNode = body_tf;

			BendingSegment set_param = new BendingSegment();

			set_param.firstTransform = head_trs;
			set_param.firstTransformParent = head_trs.parent;
			set_param.lastTransform = head_trs;
			set_param.thresholdAngleDifference = 0.25f;
			set_param.bendingMultiplier = 0.6f;
			set_param.maxAngleDifference = 15f;
			set_param.maxBendingAngle = 60f;
			set_param.responsiveness = 5f;

			head_look_controller_.segments [0] = set_param;

			head_look_controller_.headLookVector = Vector3.back;

			head_look_controller_.Init ();
		}

		// Head look runs through the update order controller instead of on its own.
		order_ctrl_.HeadLookUpdate = head_look_controller_.HeadLook;

		head_look_controller_.AngleH = 0.0f;
		head_look_controller_.AngleV = 0.0f;
		head_look_controller_.AngleZ = 0.0f;

		// The eye controller goes on the face and is linked to the face resource only when it is
		// first added.
		look_camera_eye_ = face_tf.GetComponent<LookCameraEye> ();
		if (look_camera_eye_ == null) {
			look_camera_eye_ = face_tf.gameObject.AddComponent<LookCameraEye> ();
			look_camera_eye_.ctrl_ = face_resource_reference;
		}

		return head_look_controller_;
	}

	void SetSpringBone()
	{
		// Reuses or adds the initializer, seeds it with the body root, then registers the body's
		// spring bone setters and an optional collider setter on the body.
		spring_bone_initializer_ = GetComponent<SpringBoneInitializer> ();
		if ( spring_bone_initializer_ == null) {
			spring_bone_initializer_ = gameObject.AddComponent<SpringBoneInitializer> ();
		}

		spring_bone_initializer_.Initialization ( body_root_transform_ );

		SpringBoneSetter[] spring_bone_setter_list = body_tf.GetComponentsInChildren<SpringBoneSetter> ();
		foreach (SpringBoneSetter set in spring_bone_setter_list) {
			spring_bone_initializer_.SetSpringBoneSetter ( set );

			if (!spring_bone_setter_dic_.ContainsKey (set.transform)) {
				spring_bone_setter_dic_.Add ( set.transform, set);
			}
		}

		SpringColliderSetter spring_collider = body_tf.gameObject.GetComponent<SpringColliderSetter> ();
		if (spring_collider != null)
		{
			spring_bone_initializer_.SetSpringColliderSetter ( spring_collider );
		}
	}

	public void SetAccessories()
	{
		// Reuses or adds the loader, binds it to this manager and hands it the current equipment
		// list to place.
		prefab_loader_ = gameObject.GetComponent<ModelPrefabLoader>();
		if (prefab_loader_ == null) {
			prefab_loader_ = gameObject.AddComponent<ModelPrefabLoader>();
		}

		prefab_loader_.Init (this);
		prefab_loader_.Set (equipment_list);
	}

	public	void	SetShadow()
	{
		// Instantiated outside the pool and parented to the body at its origin; it follows the
		// body root and is scaled by the avatar's shadow_scale.
		GameObject obj = Instantiate ( Resources.Load( shadow_pass ) as GameObject);

		shadow_contorol = obj.GetComponent<ShadowContorol> ();

		shadow_contorol.shadow_scale = Vector3.one * body_avatar.shadow_scale;
		obj.transform.parent = body_tf;
		obj.transform.localPosition = Vector3.zero;

		shadow_contorol.Target = body_root_transform_;
	}
	#endregion

	//-----------------------------------------Emotional-----------------------------------------//
	/// <summary>
	/// レイヤー設定
	/// </summary>
	private	int						icon_layer;

	/// <summary>
	/// ビルボードで見つめる相手
	/// </summary>
	private	Transform				icon_target_;

	/// <summary>
	/// アイコン用レイヤー設定
	/// </summary>
	public void SetIconLayer( string layer_name )
	{
		// Also re-layers every icon now shown; icons spawned later get this layer in
		// SetCharaIconOn.
		icon_layer = LayerMask.NameToLayer( layer_name );

		foreach( KeyValuePair< int, EmotionalControl > set_icon in icon_list )
		{
			Utility.SetLayerAll( set_icon.Value.transform, icon_layer );
		}
	}

	/// <summary>
	/// ビルボードで見つめる相手
	/// </summary>
	public void SetEmotionalIconBillbordTarget( Transform target )
	{
		// Stored so icons spawned later face the same target.
		icon_target_ = target;

		foreach( KeyValuePair< int, EmotionalControl > set_icon in icon_list )
		{
			set_icon.Value.SetBillboardTarget( icon_target_ );
		}
	}

	/// <summary>
	/// アイコンを表示
	/// </summary>
	/// <param name="in_icon_type">設定するアイコンの種類</param>
	public void SetCharaIconOn( int in_icon_type )
	{
		if( icon_list.ContainsKey( in_icon_type ) )
		{
			return;
		}

		// The icon is spawned from the pool under the body's "locater_head_0" child at zero local
		// offset, so body_tf must exist.
		Transform set_trs = pool_system_.Spawn ( tag_name_, GameSystem.instance.emotional_manager.icon_object_list_[in_icon_type].transform, Vector3.zero, Quaternion.identity, Utility.GetChildTrans (body_tf, "locater_head_0"));
		set_trs.localPosition = Vector3.zero;
		Utility.SetLayerAll( set_trs, icon_layer );

		icon_list.Add( in_icon_type, set_trs.GetComponent<EmotionalControl>() );
		icon_list[ in_icon_type ].SetBillboardTarget( icon_target_ );
		icon_list[ in_icon_type ].SetActiveEmotional( true );

	}

	/// <summary>
	/// アイコンを非表示
	/// </summary>
	/// <param name="in_icon_type">設定するアイコンの種類</param>
	public void SetCharaIconOff( int in_icon_type )
	{
		// Coroutines cannot start on an inactive object, so nothing happens then and the icon
		// stays listed.
		if( gameObject.activeInHierarchy )
		{
			if( icon_coroutine_list.ContainsKey( in_icon_type ) )
			{
				StopCoroutine( icon_coroutine_list[ in_icon_type ] );
				icon_coroutine_list.Remove( in_icon_type );
			}
			IEnumerator set_coroutine = IconDeleteCoroutine( in_icon_type );
			icon_coroutine_list.Add( in_icon_type, set_coroutine );
			StartCoroutine( set_coroutine );
		}
	}
	public void SetCharaIconAllOff()
	{
		// Turns off each type from 0 up to the number of EmotionalKind values minus one.
		for (int icon_value = 0; icon_value < System.Enum.GetValues (typeof(EmotionalKind)).Length; icon_value++) {
			SetCharaIconOff (icon_value);
		}
	}

	/// <summary>
	/// アイコン時間指定表示
	/// </summary>
	/// <param name="in_icon_type">設定するアイコンの種類</param>
	public void SetCharaIconTime( int in_icon_type, float in_time )
	{
		if( gameObject.activeInHierarchy )
		{
			// A new timed request replaces any pending timer or delete for the type, so the latest
			// duration wins.
			IEnumerator set_coroutine = IconCoroutine( in_icon_type, in_time );
			if( icon_coroutine_list.ContainsKey( in_icon_type ) )
			{
				StopCoroutine( icon_coroutine_list[ in_icon_type ] );
				icon_coroutine_list.Remove( in_icon_type );
			}
			icon_coroutine_list.Add( in_icon_type, set_coroutine );
			StartCoroutine( set_coroutine );
		}
	}

	//処理待ちコルーチン
	private	IEnumerator	IconCoroutine( int in_icon_type, float in_time )
	{
		// Shows the icon, waits, then hands it to SetCharaIconOff, which replaces this coroutine's
		// entry with the delete coroutine.
		SetCharaIconOn( in_icon_type );
		yield return new WaitForSeconds( in_time );
		SetCharaIconOff( in_icon_type );
	}

	/// <summary>
	/// エフェクトログ
	/// </summary>
	List<Transform>	despawn_list = new List<Transform> ();

	//アイコンの終了を待って削除するコルーチン
	private	IEnumerator	IconDeleteCoroutine( int in_icon_type )
	{
		// The entry is removed from icon_list at once, so the same type can be shown again while
		// the old icon still fades. The icon is despawned only after it reports is_end.
		if( !icon_list.ContainsKey( in_icon_type ) )
		{
			yield break;
		}

		EmotionalControl ctrl = icon_list[ in_icon_type];
		icon_list.Remove(in_icon_type );
		ctrl.SetActiveEmotional( false );

		despawn_list.Add ( ctrl.transform );

		while( !ctrl.is_end )
		{
			yield return null;
		}

		// Removes the stored coroutine entry for this type before the icon is despawned.
		if( icon_coroutine_list.ContainsKey( in_icon_type ) )
		{
			StopCoroutine( icon_coroutine_list[ in_icon_type ] );
			icon_coroutine_list.Remove( in_icon_type );
		}

		despawn_list.Remove ( ctrl.transform );
		pool_system_.Despawn ( tag_name_, ctrl.transform);

	}

	public void CharacterDespawn () {
		// Does nothing unless is_load_ is true. Parts go first, then shadow, spring bones, update
		// hooks, head look and finally the body, so the next CharacterInitialize starts from
		// scratch.
		if (is_load_) {
			EquipmentDespawn ();
			HairDespawn ();
			FaceDespawn ();

			set_body_tf_name_ = null;

			if (shadow_contorol != null) {
				Destroy ( shadow_contorol.gameObject );
				shadow_contorol = null;
			}

			if (spring_bone_initializer_ != null) {
				spring_bone_initializer_.manager.OnUpdateClear ();
				spring_bone_initializer_.RemoveAllSpringBoneSetter();
				spring_bone_initializer_ = null;
			}

			if( order_ctrl_ != null )
			{
				order_ctrl_.HeadLookUpdate = null;
				order_ctrl_ = null;
			}

			if( head_look_controller_ != null )
			{
				//初期化掛けないとprefabに新しく登録できない
				head_look_controller_.target = null;
				head_look_controller_ = null;
			}

			if ( use_pool_system_ && pool_system_ != null && chara_pool_transform != null ) {
				if (body_tf != null) {
					pool_system_.Despawn ( tag_name_, body_tf );
					body_tf.parent = chara_pool_transform;
				}
			} else {
				if (body_tf != null) {
					Destroy (body_tf.gameObject);
				}
			}
			body_tf = null;
			body_root_transform_ = null;
			animator = null;
			body_meshs_.Clear ();
			spring_bone_setter_dic_.Clear ();

			if (look_angle_root_ != null) {
				Destroy (look_angle_root_.gameObject);
				look_angle_root_ = null;
			}

			is_load_ = false;
		}
	}

		private void EquipmentDespawn()
		{
			// Unregisters each piece's spring bone setter, then pools and parks it or destroys it;
			// both paths empty the list.
			if ( use_pool_system_ && pool_system_ != null && chara_pool_transform != null )
			{
				foreach ( Transform equipment in equipment_tf_list )
				{
					if ( equipment != null )
					{
						if ( spring_bone_setter_dic_.ContainsKey( equipment ) )
						{
							spring_bone_initializer_.RemoveSpringBoneSetter( spring_bone_setter_dic_[ equipment ] );
						}

						pool_system_.Despawn( tag_name_, equipment );
						equipment.parent = chara_pool_transform;
					}
				}

				equipment_tf_list.Clear();
			}
			else
			{
				foreach ( Transform equipment in equipment_tf_list )
				{
					if ( equipment != null )
					{
						if ( spring_bone_setter_dic_.ContainsKey( equipment ) )
						{
							spring_bone_initializer_.RemoveSpringBoneSetter( spring_bone_setter_dic_[ equipment ] );
						}

						Destroy( equipment.gameObject );
					}
				}

				equipment_tf_list.Clear();
			}
		}
		
		private void HairDespawn()
		{
			//Iconのデストロイ
			if ( pool_system_ != null )
			{
				// Shown icons and fading icons are returned to the pool before the hair they sit
				// near is removed; both lists are then cleared even when there is no pool.
				foreach ( KeyValuePair< int, EmotionalControl > icon in icon_list )
				{
					if( icon.Value == null ){
						continue;
					}
					if ( icon.Value.transform != null) {
						pool_system_.Despawn ( tag_name_, icon.Value.transform );
					}
				}

				foreach ( Transform despawn in despawn_list ) {
					if( despawn != null ) {
						pool_system_.Despawn ( tag_name_, despawn.transform );
					}
				}
			}
			icon_list.Clear ();
			despawn_list.Clear ();

			foreach ( Transform hair in hair_tf ) {
				if ( hair != null ) {
					if (spring_bone_setter_dic_.ContainsKey ( hair ) ) {
						spring_bone_initializer_.RemoveSpringBoneSetter (spring_bone_setter_dic_ [ hair ]);
					}

					if (use_pool_system_ && pool_system_ != null && chara_pool_transform != null) {
						pool_system_.Despawn ( tag_name_, hair );
						hair.parent = chara_pool_transform;
					} else {
						Destroy (hair.gameObject);
					}
				}
			}
			hair_tf.Clear ();

			// Pending icon coroutines are stopped, because the icons they would act on are gone.
			foreach (KeyValuePair<int, IEnumerator> set_coroutine in icon_coroutine_list) {
				StopCoroutine (set_coroutine.Value);
			}
		}
		private void FaceDespawn()
		{
			if (look_camera_eye_ != null) {
				look_camera_eye_ = null;
			}

			if (face_control != null) {
				Destroy ( face_control );
				face_control = null;
			}

			face_resource_reference = null;
			if (face_tf != null) {
				// The face is reactivated before pooling, because CharacterInitialize may have
				// hidden it and a later spawn would come out hidden.
				face_tf.gameObject.SetActive (true);
				if (use_pool_system_ && pool_system_ != null && chara_pool_transform != null) {
					pool_system_.Despawn ( tag_name_, face_tf );
					face_tf.parent = chara_pool_transform;
				} else {
					Destroy ( face_tf.gameObject );
				}
				face_tf = null;
			}
		}



		void LateUpdate()
		{
			if (look_angle_root_ != null) {
				anchor_pos = look_angle_anchor_.position;
				// Keeps the look anchor 0.1 above the face: a face at y 1.5 puts the anchor at y
				// 1.6, whatever the root's yaw.
				anchor_pos.y = face_tf.position.y + 0.1f;
				look_angle_anchor_.position = anchor_pos;
			}
        }

	void	Awake()
	{
		// Needs GameSystem.instance to exist; sets up the pool and the default tag's parking
		// transform.
		pool_system_ = GameSystem.instance.pool_system;
		chara_pool_transform = pool_system_.CreateTag(tag_name_ ).spawn_pool_.transform;
	}

	void Release()
	{
		// Releases each avatar's resources and clears the references, including every equipment
		// entry.
		if (body_avatar != null) {
			body_avatar.Release ();
		}
		body_avatar = null;

		if (hair_avatar != null) {
			hair_avatar.Release ();
		}
		hair_avatar = null;

		if (face_avatar != null) {
			face_avatar.Release ();
		}
		face_avatar = null;

		foreach (AvatarEquipmentClass avatar in equipment_list) {
			avatar.Release ();
		}
		equipment_list.Clear ();
	}

	void	OnDestroy()
	{
		// Stops a running load so it cannot spawn into a destroyed object, then despawns the model
		// and releases the avatars.
		if (load_col != null)
			StopCoroutine (load_col);
		load_col = null;

		CharacterDespawn ();
		Release ();

		body_root_transform_ = null;

		animators_ctrl = null;

		body_avatar = null;
		hair_avatar = null;
		face_avatar = null;
		body_ctrl_ = null;
	}

}
