/*
 * Shows a rotating, zoomable 3D model and a background banner for each entry of the login bonus
 * pickup data in LoginBonusMain.pick_up_. Start hooks up pinch zoom and calls PushModelTap.
 * PushModelTap moves current_pickup_ to the next entry and wraps to 0 at the end, releases the
 * previous model, and loads a character costume or a weapon depending on the entry's dictionary
 * kind (2 or 3). It also loads the matching banner image. The loads run as coroutines that hold
 * is_model_loading_ true until MemoriaLoadEnd clears it and resets rotation, and taps are ignored
 * while that flag is set. before_model_type_ and before_model_id_ record what is on screen so the
 * next release removes the right kind of model. Drag rotates the model and pinch moves the
 * camera's local z.
 */
using UnityEngine;
using System.Collections;
using SandboxNetwork;
using System.Collections.Generic;
using System;

using WebClient.Struct;

public class MenuLoginBonusModelList : MenuPrefabBase
{
	#region -SerializeField
	[SerializeField]
	GameObject pickup_obj_;			

	/// <summary>
	/// The camera's local z moves by 0.05 per pinch event, is clamped between -4.7 and -3.3, and is
	/// reset to -4 whenever a pickup is shown.
	/// </summary>
	const float zoom_speed_ = 0.05f;
	const float zoom_min_ = -4.7f;
	const float zoom_max_ = -3.3f;
	const float zoom_default_ = -4f;

	/// <summary>
	/// Drag amounts are scaled by this before rotating; for example a drag of 40 becomes a
	/// 10-degree turn (applied as -10) about y.
	/// </summary>
	const float rolling_speed_ = 0.25f;

	#region Memoria
	const int SHOW_TIMER_ = 60 * 60 * 24 * 30;

	private PoolSystem pool_system_;
	CharacterResourcesManager character_resouces_;
	Transform weapon_trs_parent_;
	Transform model_tr_;
	ModelPrefabLoader model_prefab_loader_;  

    /// <summary>
    /// Holds the single running load coroutine so the release methods can stop it; starting a new
    /// load overwrites it.
    /// </summary>
    IEnumerator load_memoria_coroutine_;
	#endregion
	#region List_Memoria
    [Header("List_Memoria")]
	[SerializeField] 
	Transform costume_parent_tf_;
	[SerializeField]
	Transform weapon_sword_parent_tf_;
	[SerializeField]
	Transform weapon_katana_parent_tf_;
	[SerializeField]
	Transform weapon_spear_parent_tf_;
	[SerializeField]
	Transform weapon_hammer_parent_tf_;
	[SerializeField]
	Transform weapon_knuckle_left_parent_tf_;
	[SerializeField]
	Transform weapon_knuckle_right_parent_tf_;
	[SerializeField]
	Transform weapon_twohandgun_left_parent_tf_;
	[SerializeField]
	Transform weapon_twohandgun_right_parent_tf_;

	#endregion

#endregion


	#region -Member
	float timeElapsed;

	/// <summary>
	/// Counts down by one each frame in Update; IsLoading treats any positive value as busy.
	/// </summary>
	int button_cooltime_ = 0;

	/// <summary>
	/// 0 means nothing is shown, 2 a character costume and 3 a weapon, matching the kinds from
	/// Seven.GetDictionaryKind.
	/// </summary>
	private int before_model_type_ = 0;
    private int before_model_id_ = 0;
    private GameObject before_model_object_ = null;
	bool is_page_moving_ = false;

	/// <summary>
	/// Starts at -1 so the first increment in PushModelTap selects index 0.
	/// </summary>
	int current_pickup_ = -1;

	private bool pickup_talk_flag_ = false;

	bool is_model_loading_ = false;
	bool is_banner_loading_ = false;
	/// <summary>
	/// VoiceLoadEnd decrements it, and LoadCostumeCoroutine waits for it to reach zero or below
	/// before playing voice and motion.
	/// </summary>
	int is_voice_loading_count_ = 0;

	GameObject costume_model_obj_ = null;
	GameObject weapon_model_obj_= null;
	#endregion

	#region -SerializeField( Model )
	[SerializeField]
	MenuGachaDrag model_drag_;
	[SerializeField]
	ViewController view_cotroller_;
	[SerializeField]
	Transform model_weapon_tf_;
	[SerializeField]
	Transform model_camera_tf_;

	[SerializeField]
	UIViewport model_viewport_;
	#endregion

	#region -Component

	LoginBonusMain main_ = null;

	[SerializeField]
	AssetBundleSprite bundle_sprite_ = null;
	#endregion

	#region -Prefab

	#endregion

	#region -Reference
	/// <summary>
	/// weapon_model_parent_list_ and weapon_sub_tr_list_ hold the per-part transforms built in
	/// LoadWeaponCoroutine and are destroyed in ReleaseWeaponModel; spawn_list_tr_ entries go back
	/// to the "Menu" pool in OnDestroy.
	/// </summary>
	List<Transform> weapon_model_parent_list_ = new List<Transform>();
	List<Transform> spawn_list_tr_ = new List<Transform>();
	List<Transform> model_sub_tr_list_ = new List<Transform>();
	List<Transform> weapon_sub_tr_list_ = new List<Transform>();
	#endregion

	#region -Function
	void Awake()
	{
		pool_system_ = GameSystem.instance.pool_system;
        model_viewport_.enabled = true;
	}

	void Start()
	{
		main_ = MenuMainBase.current_scene_main as LoginBonusMain;
        view_cotroller_.OnPinchIO += ActionPinchIO;

        // Shows the first pickup without a tap; main_ must be assigned first because PushModelTap
        // reads main_.pick_up_.
        PushModelTap();
	}

	void OnDespawned()
	{
		SetModelView(false);

		if (character_resouces_ != null)
		{
			character_resouces_.CharacterDespawn();
		}
	}

    /// <summary>
    /// Waits one frame, starts the load, then yields every frame until is_model_loading_ is false;
    /// if LoadPickup started no load, the loop ends at once.
    /// </summary>
    IEnumerator LoadTopPage()
    {
        yield return null;

        LoadPickup();

        while(true)
        {
            if( is_model_loading_ != true )
            {
                break;
            }
            yield return null;
        }
    }

	void OnDestroy()
	{
        // Releases the shown model and unsubscribes the pinch handler so the view controller stops
        // calling into this destroyed object.
        ReleasePickupModel();
        view_cotroller_.OnPinchIO -= ActionPinchIO;

        foreach (var tr in spawn_list_tr_)
        {
            if (tr != null)
            {
                pool_system_.Despawn("Menu", tr);
            }
        }
        spawn_list_tr_.Clear();
	}

	void Update()
	{
		// The cooldown only counts down to zero and never goes negative.
		if(button_cooltime_ > 0)
		{
			button_cooltime_ --;
		}

		timeElapsed += Time.unscaledDeltaTime;
		if (timeElapsed >= 1.0f)
		{
		}
	}
	void OnDrag( Vector2 vec )
	{

	}

	public void SetModelView(bool in_view)
	{
        // The objects are cached on first call because GameObject.Find only locates active
        // objects; once they are hidden, the cached references are what let them be shown again.
        if( costume_model_obj_ == null ){
            GameObject work_obj = GameObject.Find("Costume");
            costume_model_obj_ = work_obj;
        }
        costume_model_obj_.SetActive(in_view);
		
        if( weapon_model_obj_ == null ){
            GameObject work_obj = GameObject.Find("Weapon");
            weapon_model_obj_ = work_obj;
        }
        weapon_model_obj_.SetActive(in_view);
	}

	#region Load Model
    void LoadCharacterModel(int master_id)
    {
        DictionaryDataSystem dictionary_data_system = GameSystem.instance.data_system.dictionary_data_system;


        // The master id is used directly as the costume key; when no costume is found only a
        // warning is logged and no load starts.
        int character_id = master_id;

        DictionaryCostume costume = dictionary_data_system.GetCostumeDictionary(character_id);
        
        if( costume != null )
        {   
            load_memoria_coroutine_ = LoadCostumeCoroutine(costume.character_id_, costume.avatar_id_ );
            StartCoroutine(load_memoria_coroutine_);
        }
        else{
            Debug.LogWarning("this costume not dictionary " + character_id);
        }
    }

    void LoadWeaponModel(int master_id)
    {
        DictionaryDataSystem dictionary_data_system = GameSystem.instance.data_system.dictionary_data_system;

        DictionaryWeapon dic_weapon = dictionary_data_system.GetWeaponDictionary(master_id);
        if( dic_weapon == null ){
            Debug.LogWarning("weapon_dic_null");
            return;
        }

        // The weapon's avatar data is wrapped so that its setObjectList drives the per-part loop
        // in LoadWeaponCoroutine.
        AvatarEquipmentClass evo_equip = new AvatarEquipmentClass( GameSystem.instance.data_system.resources_data_system.GetWeaponAvaterData(master_id) );
        load_memoria_coroutine_ = LoadWeaponCoroutine( evo_equip , dic_weapon.weapon_kind );
        StartCoroutine(load_memoria_coroutine_);
    }

    void ReleaseCharacterModel(int master_id)
    {
		// The pending load is stopped first so a half-finished coroutine stops writing into the
		// fields being torn down.
		if(load_memoria_coroutine_ != null)
		{
            StopCoroutine(load_memoria_coroutine_);
            load_memoria_coroutine_ = null;
		}

		if(character_resouces_ != null)
		{
			character_resouces_.CharacterDespawn();
		}

		// This is the "Costume_Resources" object created in LoadCostumeCoroutine; destroying it
		// also removes its CharacterResourcesManager.
		if (before_model_object_ != null)
		{
			Destroy(before_model_object_);
			before_model_object_ = null;
		}
    }

    void ReleaseWeaponModel(int master_id)
    {
		if(load_memoria_coroutine_ != null)
		{
            StopCoroutine(load_memoria_coroutine_);
            load_memoria_coroutine_ = null;
		}

        // Both the "weapon_base" and the "weapon_set_base" transforms built per part are destroyed
        // here.
        foreach (var wpn in weapon_model_parent_list_)
        {
			if (wpn != null && wpn.gameObject != null && wpn.gameObject != null)
            {

                Destroy(wpn.gameObject);
            }
        }

        foreach (var wpn in weapon_sub_tr_list_)
        {
			if (wpn != null && wpn.gameObject != null && wpn.gameObject != null)
            {

                Destroy(wpn.gameObject);
            }
        }
        
        // LoadWeaponCoroutine adds a new loader whenever this field compares equal to null.
        Destroy(model_prefab_loader_);
    }


	#endregion

	public void SetPickupImage()
	{
		LoginBonusPickupData pickup_data = main_.pick_up_;

		// 背景画像の読み込み
		bundle_sprite_.ReleaseTexture();
		// Negative ids mean no banner; otherwise the asset name comes from the id, for example id
		// 5 gives "loginbonus_image_5".
		int image_id = pickup_data.image_id_list[current_pickup_];
		if ( 0 <= image_id )
		{
			string asset_name = "loginbonus_image_" + image_id.ToString();
			bundle_sprite_.LoadTexture(
				"AssetBundle/Loginbonus/", asset_name, asset_name, true,
				bundle_sprite_.MakePixelPerfect
			);
		}
	}


    // 表示中のピックアップ情報の取得→キャラモデル読み込み開始
    void LoadPickup()
	{
		LoginBonusPickupData pickup_data = main_.pick_up_;

		if (pickup_data.memoria_id_list.Count > 0)
		{
			// ピックアップモデルの情報を作る
			pickup_obj_.SetActive(true);

			//キャラクターか武器のいずれか
			int kind = Seven.GetDictionaryKind(pickup_data.memoria_id_list[current_pickup_]);
			// Kind 2 loads a character costume, kind 3 a weapon, and any other kind loads nothing.
			if(kind == 2)
			{
				// キャラ
				LoadCharacterModel(pickup_data.memoria_id_list[current_pickup_]);
			}
			else if(kind == 3)
			{
				// 武器
				LoadWeaponModel(pickup_data.memoria_id_list[current_pickup_]);
			}
		}
	}

	//表示中のピックアップ情報、モデル情報反映
	void SetPickup()
	{
		LoginBonusPickupData pickup_data = main_.pick_up_;

		// The drag callback is registered again on every call.
		model_drag_.SetDrag(new MenuGachaDragCallBack(PushModelDrag));
		
		if (pickup_data.memoria_id_list.Count > 0)
		{
			// ピックアップモデルの情報を作る
			int kind = Seven.GetDictionaryKind(pickup_data.memoria_id_list[current_pickup_]);

			//キャラなら Talk!!
			pickup_obj_.SetActive(true);
			pickup_talk_flag_ = false;
			if (kind == 2) {
				pickup_talk_flag_ = true;
			}
			
			Vector3 cam_pos = model_camera_tf_.localPosition;
			// Resets zoom so the previous pickup's zoom level does not carry over.
			model_camera_tf_.localPosition = new Vector3(cam_pos.x, cam_pos.y, zoom_default_);
			//前の記念品で表示したモデルを解放するようにする
            
            before_model_type_ = kind;
            before_model_id_   = pickup_data.memoria_id_list[current_pickup_];


            // Frees assets left over from the released model; forcing a collection here costs time
            // once per pickup change.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
		}
		else
		{
			// 記念品が一つもない
			pickup_obj_.SetActive(false);
		}
	}
	
	// 前回表示分のPickup解放
    void ReleasePickupModel()
    {
        if(before_model_type_ == 2)
        {
            ReleaseCharacterModel(before_model_id_);
        }
        else if( before_model_type_ == 3 )
        {
            ReleaseWeaponModel( before_model_id_ );
        }
        // Cleared so a second release call does nothing.
        before_model_type_ = 0;
        before_model_id_   = 0;
    }

	void VoiceLoadEnd(){
		--is_voice_loading_count_;
	}

	void PlayVoiceAndMotion()
	{
		LoginBonusPickupData pickup_data = main_.pick_up_;

		//キャラクターか武器のいずれか
		int kind = Seven.GetDictionaryKind(pickup_data.memoria_id_list[current_pickup_]);
		if (pickup_data.memoria_id_list.Count <= 0) {
			return;
		}

		DictionaryDataSystem dictionary_data_system = GameSystem.instance.data_system.dictionary_data_system;

		DictionaryCostume costume = dictionary_data_system.GetCostumeDictionary(pickup_data.memoria_id_list[current_pickup_]);
			
		SoundCtrl sound_ctrl = GameSystem.instance.sound_ctrl;
		sound_ctrl.StopVoice();

		if(kind == 2)
		{
			// キャラ
			int character_id = Seven.GetCharacterId_Short(costume);
			character_id += 10000000;
			ResourcesDataSystem resources_data_system = GameSystem.instance.data_system.resources_data_system;

			ResourcesAvatar resources_avatar = resources_data_system.GetCharacterAvatarDictionary(character_id);


			string motion_name = "idle";
			
			int face1_num = 0;
			int face2_num = 0;
			int face3_num = 0;
			// The costume's category picks a motion and three facial expression ids; for example
			// Like gives "happy" with 104, 204 and 304, and any reaction other than Like, Normal
			// or Hate gives "touch".
			CharacterReaction pickup_bouns = resources_avatar.GetCharacterReaction( costume.category_ ) ;
			switch( pickup_bouns )
			{
				case CharacterReaction.Like:
					motion_name = "happy";
					face1_num = 104;
					face2_num = 204;
					face3_num = 304;
					break;
				case CharacterReaction.Normal:
					motion_name = "reply";
					face1_num = 103;
					face2_num = 203;
					face3_num = 303;
					break;
				case CharacterReaction.Hate:
					motion_name = "think";
					face1_num = 112;
					face2_num = 212;
					face3_num = 312;
					break;
				default:
					motion_name = "touch";
					face1_num = 108;
					face2_num = 208;
					face3_num = 308;
					break;
			}

			// Needs character_resouces_ to be loaded; LoadCostumeCoroutine calls this only after
			// CharacterInitialize.
			character_resouces_.motion_control.AnimatorPlay(motion_name,true);
			character_resouces_.motion_control.FaceCrossFade(face1_num,0.1f);
			character_resouces_.motion_control.FaceCrossFade(face2_num,0.1f);
			character_resouces_.motion_control.FaceCrossFade(face3_num,0.1f);
		}

	}

	void PushModelTap()
	{
        LoginBonusPickupData pickup_data = main_.pick_up_;

        // The pickup count is the number of memoria ids other than -1, raised to the image count
        // if that is larger; for example 2 valid ids and 3 images give 3 pickups, and
        // current_pickup_ cycles 0, 1, 2, 0.
        int memoria_count = pickup_data.memoria_id_list.FindAll(id => id != -1).Count;
        if (pickup_data.image_id_list.Count > memoria_count)
        {
            memoria_count = pickup_data.image_id_list.Count;
        }


		if(memoria_count > 0)
		{
			//ローディング中は、ボタンが押せないようにする
			if(is_model_loading_ == true)
			{
				return;
			}

			//現在位置を更新（次のもの）
			++current_pickup_;

			// 最後の記念品以上になったら
			if(current_pickup_ >= memoria_count)
			{
				// 最初の記念品に戻す
				current_pickup_ = 0;
			}

            ReleasePickupModel();

            // The two lists are checked separately because they can differ in length, so a pickup
            // may have only a model or only a banner.
            if (pickup_data.memoria_id_list.Count > current_pickup_)
            {
                LoadPickup();
                SetPickup();
            }

            if (pickup_data.image_id_list.Count > current_pickup_)
            {
                bundle_sprite_.gameObject.SetActive(true);
                SetPickupImage();
            }
            else
            {
                bundle_sprite_.gameObject.SetActive(false);
            }
		}
	}


	void PushModelDrag(float move_x)
	{
		float rolling_x = move_x * rolling_speed_;
		
		ModelRotate(-rolling_x);
	}

	void InitRotate()
	{
		// Both the character root and the weapon root go back to no rotation, which is what
		// MemoriaLoadEnd relies on after each load.
		if(character_resouces_ != null && character_resouces_.transform != null)
		{
			character_resouces_.transform.localRotation = Quaternion.identity;
		}

		if(model_weapon_tf_ != null)
		{
			model_weapon_tf_.localRotation = Quaternion.identity;
		}
	}

	void ModelRotate(float move_x)
	{
		if(character_resouces_ != null && character_resouces_.transform != null)
		{
			character_resouces_.transform.Rotate(0, move_x, 0);
		}

		if(model_weapon_tf_ != null)
		{
			model_weapon_tf_.Rotate(new Vector3(0, move_x, 0));
		}
	}

	void ActionPinchIO(float distance)
	{
		//ズームが有効か確認
		if(distance <= -1 || 1 <= distance){
			float target_z = 0;
			target_z = model_camera_tf_.localPosition.z;
			
			//値が大きい＝広がってる＝イン
			if(distance > 0)
			{
				target_z += zoom_speed_;
			}
			if(distance < 0)
			{
				target_z -= zoom_speed_;
			}
			
			//Min	:広がった状態(アウト)
			//Max	:狭まった状態(イン)
			//ズーム可能範囲切り詰め
			if(target_z < zoom_min_){
				target_z = zoom_min_;
			}else if( target_z > zoom_max_ ){
				target_z = zoom_max_;
			}
			
			model_camera_tf_.localPosition = new Vector3(
				model_camera_tf_.localPosition.x,
				model_camera_tf_.localPosition.y,
				target_z );
		}
	}
	#endregion

    #region Load & Ready & PopUp
    #region Ready
    IEnumerator LoadCostumeCoroutine(int in_character_id, int in_avatar_id)
    {
		// The flag stays true until MemoriaLoadEnd clears it at the end of this coroutine.
		is_model_loading_ = true;

		// 親の決定
		model_tr_ = GetCostumeModelParent();
		GameObject model_object = new GameObject("Costume_Resources");
		model_object.transform.parent = model_tr_.transform;
		// Recorded so ReleaseCharacterModel can destroy it.
		before_model_object_ = model_object;
		character_resouces_ = model_object.AddComponent<CharacterResourcesManager>();

		AvatarParam param = GameSystem.instance.data_system.dictionary_data_system.GetCostumesetDictionary ( in_avatar_id ).GetAvatarParam();
		
		// コスチュームのロード
		StartCoroutine(character_resouces_.loadCoroutine(param, CharacterResourcesManager.ControlType.Normal, null));
		while (!character_resouces_.is_load)
		{
			yield return null;
		}

		// リストに入れておく
		model_sub_tr_list_.Clear();
		model_sub_tr_list_.Add(GetCostumeModelParent());
        yield return null;

		// 分解用マネージャ
		character_resouces_.transform.localPosition = new Vector3(0, -0.55f, 0);
		character_resouces_.transform.localScale = Vector3.one;
		character_resouces_.CharacterInitialize(CharacterResourcesManager.ControlType.Normal, true, false);
		
		if( character_resouces_.body_tf == null )
		{
			Debug.LogWarning("Res Error " + in_character_id + ":" + in_avatar_id);
		}

		// Set by SetPickup, which PushModelTap calls right after LoadPickup; the flag is already
		// set by the time this check runs because the coroutine first waits on the costume load.
		if( pickup_talk_flag_ == true )
		{
			while(true)
			{
				if(is_voice_loading_count_ <= 0)
				{
					break;
				}
				yield return null;
			}

			//キャラクター表示終了状態をボイスロード終了とする。
			pickup_talk_flag_ = false;

			PlayVoiceAndMotion();
		}

		MemoriaLoadEnd();
	}

	public IEnumerator LoadWeaponCoroutine(AvatarEquipmentClass equipment , Weapon weapon_kind )
	{
        is_model_loading_ = true;

        // 一つ目は左手にくる
        // なので、二つ目からは右腕につける
        // 腕ではないものは設定された箇所にくっつける

        yield return null;

		// 親の決定
		model_tr_ = GetWeaponModelParent(weapon_kind, 0);
        // An existing loader is reused rather than adding a second component.
        if (model_prefab_loader_ == null)
        {
            model_prefab_loader_ = model_tr_.gameObject.AddComponent<ModelPrefabLoader>();
        }
        StartCoroutine(model_prefab_loader_.LoadAvatarModel(equipment));
		while(model_prefab_loader_.is_loading)
        {
            yield return null;
        }

        int l_equip_count = 0;

        // リストに入れておく
		weapon_model_parent_list_.Clear();
		model_sub_tr_list_.Clear();
		// One parent per part: index 0 gets the left parent for Knuckle and TwoHandGun and later
		// indexes get the right one; other kinds map every index to the same parent.
		for (int i = 0; i < equipment.setObjectList.Count ; i++)
        {	
			model_sub_tr_list_.Add(GetWeaponModelParent(weapon_kind , i));
		}

		weapon_sub_tr_list_.Clear();

		// アバター構成パーツの取得
		foreach(SetObject obj_param in equipment.setObjectList)
		{
			
			//Weapon
			weapon_trs_parent_ = new GameObject ("weapon_set_base").transform;
			// Each part is built as weapon_set_base holding weapon_base, which holds the
			// instantiated prefab.
			weapon_trs_parent_.parent = model_sub_tr_list_[l_equip_count];
			weapon_sub_tr_list_.Add(weapon_trs_parent_);

			Transform set_trs_parent = new GameObject("weapon_base").transform;
			Transform set_trs = GameObject.Instantiate(obj_param.set_gameobject).transform;
			set_trs_parent.parent = weapon_trs_parent_;
			set_trs.parent = set_trs_parent.transform;

			weapon_trs_parent_.localPosition = Vector3.zero;
			weapon_trs_parent_.localScale = Vector3.one;
			weapon_trs_parent_.localRotation = Quaternion.identity;

			// Puts the whole instantiated hierarchy on the "Character" layer before its shaders
			// are set up.
			Utility.SetLayerAllChildren(set_trs, LayerMask.NameToLayer("Character"));
			Utility.FindSetShader(set_trs);

			weapon_model_parent_list_.Add(set_trs_parent);
			// One frame is yielded per part.
			yield return null;
            
            ++l_equip_count;
        }
		
		MemoriaLoadEnd();
	}
    
	void MemoriaLoadEnd()
	{
		is_model_loading_ = false;
		
        InitRotate();
	}

	Transform GetCostumeModelParent()
	{
		Transform parent_tf = null;
		parent_tf = costume_parent_tf_;
		return parent_tf;
	}
	/// <summary>
	/// A left_right of 0 selects the left parent for Knuckle and TwoHandGun and any other value
	/// selects the right one; kinds not listed fall back to the sword parent.
	/// </summary>
	Transform GetWeaponModelParent( Weapon weapon_kind , int left_right = 0 )
	{
		Transform parent_tf = null;
		switch (weapon_kind)
		{
			case Weapon.LargeSword:
				parent_tf = weapon_sword_parent_tf_;
				break;
			case Weapon.Katana:
				parent_tf = weapon_katana_parent_tf_;
				break;
			case Weapon.Spear:
				parent_tf = weapon_spear_parent_tf_;
				break;
			case Weapon.Hammer:
				parent_tf = weapon_hammer_parent_tf_;
				break;
			case Weapon.Knuckle:
				if (left_right == 0)
					parent_tf = weapon_knuckle_left_parent_tf_;
				else
					parent_tf = weapon_knuckle_right_parent_tf_;
				break;
			case Weapon.TwoHandGun:
				if (left_right == 0)
					parent_tf = weapon_twohandgun_left_parent_tf_;
				else
					parent_tf = weapon_twohandgun_right_parent_tf_;
				break;
			default:
				parent_tf = weapon_sword_parent_tf_;
				break;
		}

		return parent_tf;
	}
    #endregion
    #region IsLoading
    /// <summary>
    /// Reports busy if any model, banner or voice load is running, the cooldown is positive, or a
    /// page move is in progress.
    /// </summary>
    bool IsLoading()
	{
		bool is_loading = false;

		if(IsModelLoading() == true)
		{
			is_loading = true;
		}		
		if(IsBannerLoading() == true)
		{
			is_loading = true;
		}
		if(IsVoiceLoading() == true)
		{
			is_loading = true;
		}
		if(button_cooltime_ > 0)
		{
			is_loading = true;
		}

		if(is_page_moving_ == true){
			is_loading = true;
		}

		return is_loading;
	}
	bool IsModelLoading() {
		bool ret = false;
		if (is_model_loading_) {
			ret = true;
		}
		return ret;
	}
	bool IsBannerLoading() {
		bool ret = false;
		if (is_banner_loading_) {
			ret = true;
		}
		return ret;
	}
	bool IsVoiceLoading()
	{
		bool is_loading = false;
		
		if(is_voice_loading_count_ > 0)
		{
			is_loading = true;
		}
		
		return is_loading;
	}
    #endregion
    #endregion
}
