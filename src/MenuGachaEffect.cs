/*
 * Runs the gacha draw animation and then loads what was drawn. OnSpawned finds MenuGachaMain, and
 * Init spawns the camera, background, big-capsule and spark objects from the "Menu" pool, then
 * waits for a tap. The first tap starts AnimWait, which lays out one small capsule per drawn item
 * and runs AnimCapsule beside it. A second tap before the end skips all of this. Either path ends
 * in LoadingGetNewMemoria, which shows pooled icons, downloads stills and models, and returns
 * every pooled object through Despawn before NextState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuGachaEffect : MenuPrefabBase
{
	//============================================================
	// SerializeField
	//============================================================
	[SerializeField]
	private ViewController view_cont_;

	//============================================================
	// Private
	//============================================================
	private MenuGachaMain main_;

	/// <summary>
	/// Pool used for every spawn and despawn in this class, always under the "Menu" key; set in
	/// InitCoroutine.
	/// </summary>
	private PoolSystem pool_;

	/// <summary>
	/// One animator per small capsule, in draw order; AnimCapsule and the skip branch of
	/// OnTapEffect index it from 0 to item_num_ - 1.
	/// </summary>
	private List<Animator> animator_capsule_ = new List<Animator>();

	[SerializeField]
	private Transform[] obj_capsule_singular;
	[SerializeField]
	private Transform[] obj_capsule_plural_1;
	[SerializeField]
	private Transform[] obj_capsule_plural_2;
	[SerializeField]
	private Transform[] obj_capsule_plural_3;
	
	private int item_num_;


	private Transform camera_parent_tf_;

	private Transform camera_tf_;

	[SerializeField]
	private Transform camera_prefab_tf_;
	[SerializeField]
	private Transform bg_gacha_tf_;
	[SerializeField]
	private Transform ef_gacha_tf_;
	[SerializeField]
	private Transform ef_gacha_spark_tf_;
	private MenuGachaBgGacha00 bg_gacha_;
	private GameObject ef_gacha_;
	private GameObject spark_gacha_;
	
	[SerializeField]
	private GameObject touch_;
	
	private Animator animator_camera_;
	private Animator maincapsule_anim_;

	/// <summary>
	/// Set by AnimCapsule when its last step ends; AnimWait polls it to know when to start loading.
	/// </summary>
	private bool capsule_anim_end_ = false;

	private List<string> fall_capsule_name_ = new List<string>();
	private List<string> shot_capsule_name_ = new List<string>();
	/// <summary>
	/// Path index 0, 1 or 2 for each capsule, chosen from its position in the draw; it picks which
	/// plural prefab and release clip the capsule uses.
	/// </summary>
	private List<int> capsule_move_path_list_ = new List<int>();
	
	private List<Transform> capsule_tf_list_ = new List<Transform>();
	[SerializeField]
	private List<Transform> capsule_parent_tf_list_ = new List<Transform>();

	private Transform white_tf_;
	[SerializeField]
	private Transform obj_white_tf_;
	
	/// <summary>
	/// False until the first tap; it splits OnTapEffect into starting the show and skipping it.
	/// </summary>
	private bool tapped_ = false;
	
	private Coroutine	anim_coroutine_;
	private Coroutine	anim_capsule_coroutine_;

	/// <summary>
	/// Once true, OnTap ignores every further tap, so loading can only start once.
	/// </summary>
	private bool is_scene_end_ = false;

	//ガチャ結果シーン用
	private Transform still_tf_;
	[SerializeField]
	private Transform still_prefab_;
	[SerializeField]
	private CharacterResourcesManager character_resouces_;
	[SerializeField]
	private ModelPrefabLoader model_prefab_loader_;
	[SerializeField]
	private Transform icon_parent_;
	[SerializeField]
	private List<Transform> icon_prefab_list_ = new List<Transform>();

	/// <summary>
	/// Counter that LoadStillEnd lowers by one when a still texture finishes loading.
	/// </summary>
	private int still_loading_;
	
	//============================================================
	// MonoBehaviour Methods
    //============================================================
	void OnSpawned()
	{
		// Init reads main_, so this lookup must run before Init.
		GameObject gacha_main = GameObject.Find ("MenuGachaMain");
		main_ = gacha_main.GetComponent<MenuGachaMain> ();

		GameSystem.instance.button_system.back_key.enabled = false;
	}

	void OnDespawned()
	{
		return	;
	}

	public override void Init()
	{
		// The setup spans frames, so it runs as a coroutine; base.Init is called only after the
		// last step.
		StartCoroutine ( InitCoroutine() );
	}
	
	private IEnumerator InitCoroutine()
	{
		pool_ = GameSystem.instance.pool_system;

		GachaSystem gacha_system = GameSystem.instance.data_system.gacha_system;

		//座標初期化
		this.transform.localScale		= Vector3.one;
		this.transform.localPosition	= Vector3.zero;

		// Number of capsules to show, read from the selected button; InitCapsule indexes
		// get_item_list and capsule3d_tf_ up to this count, so both need at least this many
		// entries.
		item_num_ = gacha_system.select_data.button_param_ [gacha_system.select_button_id].get_item_num_;

		camera_parent_tf_ = main_.camera3d_tf_;
		
		camera_tf_ = pool_.Spawn ("Menu",camera_prefab_tf_,default(Vector3),default(Quaternion),camera_parent_tf_);
		animator_camera_ = camera_tf_.GetComponent<Animator> ();
		
		is_scene_end_ = false;
		
		//ViewControllerのセット
		view_cont_ = camera_tf_.GetComponent<ViewController>();
		
		// Background, big-capsule effect and spark all hang under the 3D camera parent next to the
		// camera.
		Transform bg = pool_.Spawn ("Menu",bg_gacha_tf_,default(Vector3),default(Quaternion),camera_parent_tf_);
		Transform ef = pool_.Spawn ("Menu",ef_gacha_tf_,default(Vector3),default(Quaternion),camera_parent_tf_);
		Transform spark = pool_.Spawn ("Menu",ef_gacha_spark_tf_,default(Vector3),default(Quaternion),camera_parent_tf_);
		
		ef.gameObject.SetActive (false);
		
		bg_gacha_ = bg.GetComponent<MenuGachaBgGacha00>();
		// The background is given its rarity-5 variant only when the best item has rarity 5 or
		// more; StopAnime then holds it until AnimWait calls StartAnime.
		if (gacha_system.max_rarity >= 5) {
			bg_gacha_.SetAnime(true);
		} else {
			bg_gacha_.SetAnime(false);
		}
		bg_gacha_.StopAnime();
		
		ef_gacha_ = ef.gameObject;
		spark_gacha_ = spark.gameObject;
		
		ef_gacha_.SetActive (true);

		//大カプセル初期化
		maincapsule_anim_ = ef_gacha_.GetComponent<Animator> ();
		// Speed 0 freezes the big capsule on its first frame until AnimWait sets it back to 1.
		maincapsule_anim_.speed = 0.0f;

		spark_gacha_.SetActive (true);
		
		// One frame passes between spawning and rewinding the camera, and another before taps are
		// accepted.
		yield return null;
		
		//Camera カメラアニメーションの初期化
		animator_camera_.SetTime (0);
		animator_camera_.speed = 1;
		
		yield return null;
		
		//コールバック用意
		view_cont_.OnTap	+= OnTap;
		
		touch_.SetActive(true);

		// Taps are hooked up and the touch prompt shown before base.Init, so the scene is ready
		// for input when it counts as started.
		base.Init ();
	}

	//============================================================
	// Private Methods
	//============================================================
	private void InitCapsule()
	{
		// Fills the per-capsule lists for this draw, leaving each capsule inactive with a frozen
		// animator until AnimCapsule starts it.
		int resource_id;
		GachaSystem gacha_system = GameSystem.instance.data_system.gacha_system;
		
		fall_capsule_name_.Clear ();
		shot_capsule_name_.Clear ();
		capsule_move_path_list_.Clear ();
		capsule_tf_list_.Clear();

		for (int i = 0; i < item_num_; i++) {
			Transform capsule_prefab = null;
			//ガチャレア度によってカプセル交換

			if(gacha_system.get_item_list[i].equip_data_.rarity == 5){
				resource_id = 3;
			}else if(gacha_system.get_item_list[i].equip_data_.rarity == 4){
				resource_id = 2;
			}else if(gacha_system.get_item_list[i].equip_data_.rarity == 3){
				resource_id = 1;
			}else {
				resource_id = 0;
			}

			capsule_parent_tf_list_.Add(main_.capsule3d_tf_[i]);
			
			int path_temp = 0;
			//3匹カプセルの場合は出現位置固定
			switch(i%4){
			case 0:
				path_temp = 1;
				break;
			case 1:
				path_temp = 0;
				break;
			case 2:
				path_temp = 1;
				break;
			default:
				path_temp = 2;
				break;
			}
			capsule_move_path_list_.Add(path_temp);
			
			// A single item always uses the singular prefab under the first capsule anchor,
			// whatever its path.
			if(item_num_ == 1)
			{
				capsule_prefab = pool_.Spawn ("Menu",obj_capsule_singular[resource_id],default(Vector3),default(Quaternion),camera_parent_tf_);
				fall_capsule_name_.Add("obj_capsule_singular");
				shot_capsule_name_.Add("obj_capsule_singular_release");
				capsule_prefab.parent = main_.capsule3d_tf_[0];
				capsule_prefab.localPosition = Vector3.zero;
				capsule_prefab.localScale = Vector3.one;
				
				capsule_tf_list_.Add(capsule_prefab);
			}
			else
			{

				if(capsule_move_path_list_[i] == 0)
				{
					capsule_prefab = pool_.Spawn ("Menu",obj_capsule_plural_1[resource_id],default(Vector3),default(Quaternion),capsule_parent_tf_list_[i]);
					fall_capsule_name_.Add("obj_capsule_plural_1");
					shot_capsule_name_.Add("obj_capsule_plural_1_release");
				}
				else if(capsule_move_path_list_[i] == 1)
				{
					capsule_prefab = pool_.Spawn ("Menu",obj_capsule_plural_2[resource_id],default(Vector3),default(Quaternion),capsule_parent_tf_list_[i]);
					fall_capsule_name_.Add("ef_mini_capsule_2");
					shot_capsule_name_.Add("obj_capsule_plural_2_release");
				}
				else if(capsule_move_path_list_[i] == 2)
				{
					capsule_prefab = pool_.Spawn ("Menu",obj_capsule_plural_3[resource_id],default(Vector3),default(Quaternion),capsule_parent_tf_list_[i]);
					fall_capsule_name_.Add("obj_capsule_plural_3");
					shot_capsule_name_.Add("obj_capsule_plural_3_release");
				}
				else{
					capsule_prefab = pool_.Spawn ("Menu",obj_capsule_plural_1[resource_id],default(Vector3),default(Quaternion),capsule_parent_tf_list_[i]);
					fall_capsule_name_.Add("obj_capsule_plural_1");
					shot_capsule_name_.Add("obj_capsule_plural_1_release");
				}
				capsule_prefab.parent = main_.capsule3d_tf_[0];
				capsule_prefab.localPosition = Vector3.zero;
				capsule_prefab.localScale = Vector3.one;
				
				// Each plural capsule ends under its own anchor capsule3d_tf_[i] with zero local
				// position and unit scale.
				capsule_prefab.parent = main_.capsule3d_tf_[i];
				capsule_prefab.localPosition = Vector3.zero;
				capsule_prefab.localScale = Vector3.one;
				
				capsule_tf_list_.Add(capsule_prefab);
			}
			capsule_prefab.gameObject.SetActive(false);
			
			// Animators are added in the same order as capsule_tf_list_ and shot_capsule_name_, so
			// index i points to the same capsule in all three.
			animator_capsule_.Add (capsule_prefab.GetComponent<Animator>());
			animator_capsule_[i].speed = 0;
		}
	}

	/// <summary>
	/// Picks the camera clip from item count and best rarity: "m" for one item, "l" for more, then
	/// a level of lv5, lv4, lv3 or lv2; ten items with best rarity 4 play "cam_gacha_l_lv4".
	/// </summary>
	void SetEffectCamera()
	{
		GachaSystem gacha_system = GameSystem.instance.data_system.gacha_system;
		string anim_name;
		int rarity = gacha_system.max_rarity;
		if (item_num_ == 1) {
			if(rarity >= 5){
				anim_name = "cam_gacha_m_lv5";
			}else if(rarity >= 4){
				anim_name = "cam_gacha_m_lv4";
			}else if(rarity >= 3){
				anim_name = "cam_gacha_m_lv3";
			}else{
				anim_name = "cam_gacha_m_lv2";
			}
		} else {
			if(rarity >= 5){
				anim_name = "cam_gacha_l_lv5";
			}else if(rarity >= 4){
				anim_name = "cam_gacha_l_lv4";
			}else if(rarity >= 3){
				anim_name = "cam_gacha_l_lv3";
			}else{
				anim_name = "cam_gacha_l_lv2";
			}
		}
		animator_camera_.Play (anim_name);
		animator_camera_.speed = 1.0f;
	}

	//オブジェクト破棄
	private void Despawn()
	{		
		// Returns every pooled object spawned here and unhooks OnTap, so the next spawn of this
		// menu starts with one handler and tapped_ false.
		foreach(Animator anim in animator_capsule_)
		{
			pool_.Despawn ("Menu",anim.transform,0f);
		}		
		animator_capsule_.Clear ();
		
		pool_.Despawn ("Menu",camera_tf_,0f);
		pool_.Despawn ("Menu",bg_gacha_.transform,0f);
		pool_.Despawn ("Menu",ef_gacha_.transform,0f);
		pool_.Despawn ("Menu",spark_gacha_.transform,0f);

		// The white flash exists only when loading ran with flash true, so it is returned only if
		// present.
		if (white_tf_ != null) {
			pool_.Despawn ("Menu",white_tf_,0f);
			white_tf_ = null;
		}

		tapped_ = false;
		
		view_cont_.OnTap	-= OnTap;
	}

	//演出待ち
	private IEnumerator AnimWait()
	{
		GachaSystem gacha_system = GameSystem.instance.data_system.gacha_system;
		int max_rarity = gacha_system.max_rarity;
		spark_gacha_.SetActive (false);
		SetEffectCamera ();

		InitCapsule ();

		// AnimCapsule clears capsule_anim_end_ before its first wait, which happens inside this
		// call, so the wait below cannot see a value left from an earlier run.
		anim_capsule_coroutine_ = StartCoroutine (AnimCapsule ());		

		GameSystem.instance.data_system.gacha_system.gacha_sound_manager.PlaySEGachaRarityUp(max_rarity);

		bg_gacha_.StartAnime ();

		maincapsule_anim_ = ef_gacha_.GetComponent<Animator> ();
		maincapsule_anim_.speed = 1.0f;
		ef_gacha_.SetActive (true);

		string anim_name;
		// The big-capsule clip follows the same rarity tiers as the camera: 5 or more plays rare3,
		// 4 plays rare2, 3 plays rare1, anything lower plays rare0.
		if(max_rarity >= 5){
			anim_name = "ef_gacha_rare3";
		}else if(max_rarity >= 4){
			anim_name = "ef_gacha_rare2";
		}else if(max_rarity >= 3){
			anim_name = "ef_gacha_rare1";
		}else{
			anim_name = "ef_gacha_rare0";
		}
		Animator anim = ef_gacha_.GetComponent<Animator> ();
		anim.Play (anim_name);

		// Waits for AnimCapsule to finish.
		while(!capsule_anim_end_){
			yield return null;
		}

		GameSystem.instance.data_system.gacha_system.gacha_sound_manager.StopAllSE();

		//目つぶしで終わることがあるから明示的に非表示
		SetShowCapsule (false);

		//ローディング表示、画像取得	
		is_scene_end_ = true;
		// Natural end: loading runs with the white flash, unlike the skip path.
		StartCoroutine(LoadingGetNewMemoria(true));
	}
	
	//カプセル演出
	private IEnumerator AnimCapsule()
	{
		GachaSystem gacha_system = GameSystem.instance.data_system.gacha_system;
		int max_rarity = gacha_system.max_rarity;

		// Lead time before the small capsules appear depends on best rarity: 21.5 s for 4 and
		// above, 17.5 s for 3, 14.5 s otherwise.
		capsule_anim_end_ = false;
		
		//大カプセル出現後演出開始まで待つ
		if(max_rarity >= 5){
			yield return new WaitForSeconds(21.5f);
		}else if(max_rarity >= 4){
			yield return new WaitForSeconds(21.5f);
		}else if(max_rarity >= 3){
			yield return new WaitForSeconds(17.5f);
		}else {
			yield return new WaitForSeconds(14.5f);
		}

		foreach(Transform tr in capsule_tf_list_)
		{
			tr.gameObject.SetActive (true);
		}

		GameSystem.instance.data_system.gacha_system.gacha_sound_manager.PlaySECapsuleCreate();

		// Capsules start 0.16 s apart, in draw order.
		for(int i=0; i<item_num_; i++)
		{
			animator_capsule_[i].speed = 1;
			yield return new WaitForSeconds(0.16f);
		}
		
		//カプセル落下演出
		yield return new WaitForSeconds (3.3f - 0.2f * item_num_);
		
		//親参照を変更
		foreach(Transform tr in capsule_tf_list_)
		{
			// Before release, every capsule moves to the first anchor so all release clips start
			// from the same origin.
			tr.parent = main_.capsule3d_tf_[0];
			tr.localPosition = Vector3.zero;
			tr.localScale = Vector3.one;
		}

		//カプセル発射
		for(int i=0; i<item_num_; i++){
			// Each capsule plays the release clip named for its path, with a shot sound, again
			// 0.16 s apart.
			animator_capsule_[i].Play(shot_capsule_name_[i]);
			GameSystem.instance.data_system.gacha_system.gacha_sound_manager.PlaySECapsuleShot();
			yield return new WaitForSeconds(0.16f);
		}
		capsule_tf_list_ [0].gameObject.SetActive (false);
		yield return new WaitForSeconds (0.7f);
		
		capsule_anim_end_ = true;

		yield return null;
	}
	
	private void SetShowCapsule(bool visible)
	{
		foreach(Transform tr in capsule_tf_list_)
		{
			tr.gameObject.SetActive(visible);
		}
	}

	//画像取得・ローディング
	private IEnumerator LoadingGetNewMemoria(bool flash)
	{
		// Icons are spawned at zero scale and returned after the waits, so here they sit behind
		// the loading display while assets load.
		GameSystem.instance.now_loading.play ();

		List<Transform> icon_tf_list = new List<Transform> ();

		GachaSystem gacha_system = GameSystem.instance.data_system.gacha_system;

		//アイコン表示
		foreach (GetGachaItemData item_data in gacha_system.get_item_list) {
			Transform icon_tf = null;
			int item_kind = item_data.item_kind;
			int kind_type = 0;
			// Kind 2 uses the first icon prefab and kind 3 the second; any other kind logs a
			// warning and falls back to the first, since kind_type stays 0.
			if(item_kind == 2){
				kind_type = 0;
			}else if(item_kind == 3){
				kind_type = 1;
			}else{
				Debug.LogWarning("Invalid Kind");
			}

			icon_tf = pool_.Spawn ("Menu",icon_prefab_list_ [kind_type],default(Vector3),default(Quaternion),icon_parent_);
			icon_tf.localPosition = Vector3.zero;
			icon_tf.localScale = Vector3.zero;
			icon_tf.parent = icon_parent_;
			MenuEquipIcon icon = icon_tf.GetComponent<MenuEquipIcon>();
			icon.SetIcon(item_data.equip_data_.master_id,false);
			icon_tf_list.Add(icon_tf);
		}
		
		//ガチャ画像取得
		AssetsDataLoad loader = GameSystem.instance.assets_data_load;
		foreach (GetGachaItemData item_data in gacha_system.get_item_list) {
			if(item_data.still){
				KeyValuePair<string, string> path_file_pair = Seven.ResourcePath.ToStillTextureLocation(item_data.still_id);
				AssetsDataLoad.AssetsData load_info = new AssetsDataLoad.AssetsData(){
					path = path_file_pair.Key,
					name = path_file_pair.Value,
					is_platform = true,
				};
				// Stills are downloaded one after another, each finishing before the next starts.
				yield return GameSystem.instance.coroutine_manager.Run( loader.downloadAsset( load_info ) );
			}
		}

		yield return null;

		//モデル・立ち絵
		foreach (GetGachaItemData item_data in gacha_system.get_item_list)
		{
			// Models and portraits load only for items new to the player.
			if(!item_data.new_get){
				continue;
			}

			int item_id = item_data.equip_data_.master_id;
			// The top digits of the master id give the kind: 20000001 / 10000000 = 2 is a costume,
			// 30000001 / 10000000 = 3 is a weapon.
			int item_kind = item_id / 10000000;
			//コスチューム
			if(item_kind == 2)
			{
				DictionaryDataSystem data = GameSystem.instance.data_system.dictionary_data_system;
				DictionaryCostume costume = data.GetCostumeDictionary (item_id);
				AvatarParam param = data.GetCostumesetDictionary(costume.avatar_id_).GetAvatarParam();
				// Each load runs as its own coroutine, and the loop polls its flag, so loads are
				// strictly sequential.
				StartCoroutine(character_resouces_.loadCoroutine(param, CharacterResourcesManager.ControlType.Normal, null));
				while(!character_resouces_.is_load){
					yield return null;
				}
			}
			//武器
			else if(item_kind == 3)
			{
				AvatarEquipmentClass weapon_avatar_param
					= GameSystem.instance.data_system.resources_data_system.GetWeaponAvaterData( item_id );
				AvatarEquipmentClass equipment = new AvatarEquipmentClass( weapon_avatar_param );
				StartCoroutine(model_prefab_loader_.LoadAvatarModel(equipment));
				while(model_prefab_loader_.is_loading){
					yield return null;
				}
			}
		}


		yield return new WaitForSeconds(1);
		
		foreach(Transform icon_tf in icon_tf_list){
			pool_.Despawn("Menu",icon_tf);
		}

		//ロード終了
		GameSystem.instance.now_loading.stop();

		// flash is true only on the natural end; the white object sits at a fixed offset under the
		// camera parent for one second before teardown.
		if (flash) {
			white_tf_ = pool_.Spawn ("Menu",obj_white_tf_,default(Vector3),default(Quaternion),camera_parent_tf_);
			white_tf_.transform.localPosition = new Vector3 (0f, 0.7f, -0.8f);
			yield return new WaitForSeconds(1f);
		}
		
		// Teardown must come before NextState so all pooled objects are back before the next state
		// starts.
		Despawn();
		NextState();
	}

	//立会絵ロード改善　といいつつ使ってない
	private void LoadStillEnd()
	{
		still_loading_--;
	}

	private void LoadStill(int still_id, AssetBundleSprite asset_bundle_sprite)
	{
		// The first digits pick the subfolder: 250100001 / 100000 = 2501 gives "Story/"; a type
		// other than 2501, 2502 or 2503 leaves the base folder.
		int type = still_id / 100000;
		string folder = "AssetBundle/Still/";
		switch (type) {
		//ストーリー系
		case 2501:
			folder += "Story/";
			break;
		case 2502:
			folder += "Event/";
			break;
		
		
		//コレクション
		case 2503:
			folder += "Costume/";
			break;
		}
		
		string filename = "still_l_" + still_id.ToString ();
		string ovelidx = "still_l_" + still_id.ToString ();

		asset_bundle_sprite.LoadTexture( folder, filename, ovelidx, false
			, delegate{
				LoadStillEnd();
			});
	}

	private void OnTap(Vector2 vec)
	{
		if (is_scene_end_) {
			return;
		}

		OnTapEffect (vec);
	}

	/// <summary>
	/// The first tap starts the show; a later one, accepted only before is_scene_end_ is set,
	/// freezes and stops every animator and both coroutines, hides the capsules and loads without
	/// the flash.
	/// </summary>
	private void OnTapEffect(Vector2 vec)
	{
		if (!tapped_) {
			anim_coroutine_ = StartCoroutine( AnimWait() );
			tapped_ = true;

			touch_.SetActive (false);
		} else {

			is_scene_end_ = true;

			animator_camera_.speed = 0.0f;
			animator_camera_.Stop();
			if (bg_gacha_ != null) {	
				bg_gacha_.StopAnime ();
			}
			if (maincapsule_anim_ != null) {
				maincapsule_anim_.speed = 0.0f;
				maincapsule_anim_.Stop();
			}
			// Safe to index here because the first tap already filled animator_capsule_ for
			// item_num_ entries.
			for(int i = 0;i < item_num_; i ++){
				animator_capsule_[i].speed = 0.0f;
				animator_capsule_[i].Stop();
			}
			if (anim_capsule_coroutine_ != null) {
				StopCoroutine (anim_capsule_coroutine_);
			}
			if (anim_coroutine_ != null) {
				StopCoroutine (anim_coroutine_);
			}
			
			GameSystem.instance.data_system.gacha_system.gacha_sound_manager.StopAllSE();
			SetShowCapsule (false);

			//ローディング表示、画像取得	
			StartCoroutine(LoadingGetNewMemoria(false));
		}
	}
}
