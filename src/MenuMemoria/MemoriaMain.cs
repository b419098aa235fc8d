/*
 * Hosts the memoria menu. Init creates the pool tag, indexes the inspector prefab list by kind,
 * starts menu BGM and SE, and spawns the fade, name board, home button, figure, tab manager and
 * hidden popups. States request pages through SpawnMemoriaPrefab and Despawn, which keep at most
 * one live instance per MemoriaPrefabKind in prefab_instances_. RefleshSelector redraws whichever
 * icon windows are open after costume or weapon data changes. EndCallBack, also reached through
 * Release, makes Despawn a no-op and despawns everything under the memoria, Adventure, Character
 * and Menu tags.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace MenuMemoria
{
    public class MemoriaMain : MenuMainBase
    {
        /// <summary>
        /// Pool tag shared by every page and common UI piece this class spawns; Init creates it and
        /// EndCallBack despawns everything under it.
        /// </summary>
        public const string kSpawnTag = "Memoria";

        // ==== Inspector parameters ====

        [Serializable]
        public class MemoriaPrefab
        {
            /// <summary>
            /// One inspector entry: the kind it serves, the prefab to pool, the anchor and local
            /// offset it is placed at, and whether Despawn should leave it spawned.
            /// </summary>
            public MemoriaPrefabKind kind_;
            public Transform prefab_;
			public Anchor anchor_ = Anchor.Centor;
			public Vector3 relative_pos_ = Vector3.zero;
			/// <summary>
			/// When true, Despawn returns early and the instance stays in prefab_instances_, so the
			/// next SpawnMemoriaPrefab for that kind reactivates it instead of spawning anew.
			/// </summary>
			public bool never_despawn_;
        }

		/// <summary>
		/// Values written to the name board's guidance_id; None (-1) is what
		/// MemoriaAwakeState.OnExit restores.
		/// </summary>
		public enum MemoriaGuidanceKing : int
		{
			None			= -1 ,
			Powerup			= 1 ,
			Evolution		= 2 ,
			RaiseRack		= 4 ,
			Awake			= 5 ,
		}

		/// <summary>
		/// Keys for prefab_dictionary_ and prefab_instances_; every kind that is spawned needs an
		/// entry in prefab_list_.
		/// </summary>
		public enum MemoriaPrefabKind
        {
            PowerupTab,
            MenuIconWindow,
            RaiseRackPage,
            AwakePage,
            MaterialSelectWindow,
			CostAmount,
			SaleValue,
			AwakePageTab,
			SellCount,
			RaiseRackResult,
			PowerupResult,
        };

        [SerializeField]
        Transform front_parent_;				// 最前面のcanvasの子
        [SerializeField]
        Transform adv_parent_;
        [SerializeField]
        private Transform fade_prefab_;
        [SerializeField]
        private Transform menu_name_prefab_;
        MenuNameBoard menu_name_;
        [SerializeField]
        private Transform menu_home_prefab_;
        MenuHomeButton menu_home_;
        [SerializeField]
        private Transform figure_prefab_;
        [SerializeField]
        private GameObject adv_root_main_;
        [SerializeField]
        private GameObject adv_root_sub_;
        [SerializeField]
        Transform tab_prefab_;
        [SerializeField]
        Transform select_popup_prefab_;
        [SerializeField]
        Transform check_popup_prefab_;
		[SerializeField]
		List< MemoriaWindowBase > result_window_list_;
		[SerializeField]
		Transform dismantle_popup_prefab_;
        [SerializeField]
        List<MemoriaPrefab> prefab_list_;
        /// <summary>
        /// Built from prefab_list_ in Init. ToDictionary throws if two entries share a kind_, and
        /// any spawn or despawn before Init hits a null dictionary.
        /// </summary>
        Dictionary<MemoriaPrefabKind, MemoriaPrefab> prefab_dictionary_;
        /// <summary>
        /// Live instances by kind; an entry exists from SpawnMemoriaPrefab until a Despawn that
        /// gets past both early returns.
        /// </summary>
        Dictionary<MemoriaPrefabKind, Transform> prefab_instances_ = new Dictionary<MemoriaPrefabKind, Transform>();
		public List<long> costume_id_;
		public List<long> weapon_id_;

        List<string> voice_list_;

		[SerializeField]
		List<string> sub_content_textkeys_;
		[SerializeField]
		List<int> sub_content_guidance_id_;
        /// <summary>
        /// Set by EndCallBack so that Despawn calls made after the pool tags are cleared return
        /// early.
        /// </summary>
        private bool dont_access_anymore;

        [SerializeField]
        MemoriaStateCtrl state_ctrl_;

        [SerializeField]
        Transform info_button_prefab_;
        /// <summary>
        /// Null while no info button is shown; SetOpenInfoButton spawns one only while this is
        /// null, and DespawnOpenInfoButton resets it.
        /// </summary>
        OpenInfoButton info_button_ = null;

        public MenuFade menu_fade { get; private set; }
        public MenuNameBoard menu_name { get { return menu_name_; } }
        public MenuHomeButton menu_home { get { return menu_home_; } }
        public FigureCtrl figure_ctrl { get; private set; }

        public MemoriaTabManager tab_manager { get; private set; }
        public MenuIconWindow select_popup { get; private set; }

        public UserEquipParam memoria_param { get; set; }
        public MemoriaCheckWindow check_popup { get; private set; }
		public MemoriaDismantleWindow dismantle_popup { get; private set; }


        // ==== Conveinience accessor ====
        private SoundCtrl sound_ctrl { get { return GameSystem.instance.sound_ctrl; } }

        public MemoriaStateCtrl state_ctrl { get { return this.state_ctrl_; } }

        // ==== Player Preference ====
        public bool is_back { get; set; }
        public bool is_exe_push { get; set; }
        // その他..
        public bool is_open_select_window { get; set; }
        public bool information_lock_ { get; set; }
        public bool information_main_ { get; set; }
        public int training_cnt { get; set; }
        public List<UserEquipParam> arosal_list { get; set; }
        public int emblem_cnt { get; set; }
        public int emblem_item_num { get; set; }
        public int emblem_result { get; set; }

        // ==== Method ====
        public Transform SpawnMemoriaPrefab(MemoriaPrefabKind kind)
        {
            // 二重ガード
			if( prefab_instances_.ContainsKey( kind ) == true )
			{
				// A repeat request returns the existing instance and reactivates it if it was
				// hidden, so callers never get a second copy of one kind.
				Transform instance = prefab_instances_[ kind ];
				if( instance.gameObject.activeSelf == false )
				{
					instance.gameObject.SetActive( true );
				}
				return instance;
			}
            // prefab_dictionary_を調べてAnchorにSpawnする
            var prefab_reference = prefab_dictionary_[kind];
            Transform anchor = prefab_manager_.GetAnchor(prefab_reference.anchor_);
            Transform instance_trans = pool_system.Spawn(
                                               MemoriaMain.kSpawnTag,
                                               prefab_reference.prefab_,
                                               Vector3.zero,
                                               Quaternion.identity,
                                               anchor
                                           );
			// Position and scale are reset after spawning, which places the instance at its
			// configured offset from the anchor rather than at the anchor's origin.
			instance_trans.localPosition = prefab_reference.relative_pos_;
			instance_trans.localScale = Vector3.one;
            prefab_instances_.Add(kind, instance_trans);
            return instance_trans;
        }

        /// <summary>
        /// Past the two early returns, the kind must currently be spawned, since
        /// prefab_instances_[kind] throws otherwise.
        /// </summary>
        public void Despawn(MemoriaPrefabKind kind)
        {
            if (this.dont_access_anymore == true)
            {
                return;
            }
            if (this.prefab_dictionary_[kind].never_despawn_ == true)
            {
                return;
            }

            pool_system.Despawn(MemoriaMain.kSpawnTag,
                                prefab_instances_[kind],
                                0.0f);
            prefab_instances_.Remove(kind);
        }

        /// <summary>
        /// Redraws the icon window and the material select window if either is open; with both
        /// flags false nothing is done.
        /// </summary>
        public void RefleshSelector(bool reflesh_costume, bool reflesh_weapon)
        {
            if (reflesh_costume == false && reflesh_weapon == false)
            {
                return;
            }

            if (prefab_instances_.ContainsKey(MemoriaMain.MemoriaPrefabKind.MenuIconWindow))
            {
                RefleshSelector(prefab_instances_[MemoriaMain.MemoriaPrefabKind.MenuIconWindow].GetComponent<MenuIconWindow>(), reflesh_costume, reflesh_weapon);
            }

            if (prefab_instances_.ContainsKey(MemoriaMain.MemoriaPrefabKind.MaterialSelectWindow))
            {
                RefleshSelector(prefab_instances_[MemoriaMain.MemoriaPrefabKind.MaterialSelectWindow].GetComponent<MenuIconWindow>(), reflesh_costume, reflesh_weapon);
            }
        }
        
        public void ReOrderSelector(MemoriaPrefabKind prefab_kind)
        {
            switch (prefab_kind)
            {
                case MemoriaPrefabKind.MenuIconWindow:
                case MemoriaPrefabKind.MaterialSelectWindow:
                    // Only the two selector kinds are reordered, and they must be spawned or the
                    // lookup throws; other kinds fall through untouched.
                    prefab_instances_[prefab_kind].GetComponent<MenuIconWindow>().ReOrder();
                    break;
            }
        }

        /// <summary>
        /// Redraws one selector so both equipment modes reflect new data, while the mode the user
        /// was viewing stays on screen.
        /// </summary>
        private void RefleshSelector(MenuIconWindow equip_selector, bool reflesh_costume, bool reflesh_weapon)
        {
            if (reflesh_costume == true && reflesh_weapon == true)
            {
                // 書き換え時

                // 装備種別が切り替わっていたら一度元の種別になおす
                var back_up = equip_selector.window_mode_;
                // The cast assumes Weapon is 0 and Costume 1; this expression picks the mode not
                // currently shown.
                var other = (SelectWindowMode)(equip_selector.window_mode_ == SelectWindowMode.Costume ? 0 : 1);
                // With both flags set, the hidden mode is loaded first and the shown mode last.
                // For example, while Costume is shown, mode 0 is loaded, then Costume is restored
                // and loaded again.
                equip_selector.window_mode_ = other;
                equip_selector.SetWindowItem(equip_selector.window_type);
                equip_selector.window_mode_ = back_up;
                equip_selector.SetWindowItem(equip_selector.window_type);
            }
            else   // reflesh_costume ^ reflesh_weapon
            {
                // 進化時などの、書き換え前はダミー時とかみたいな絵の解決が必要な時
                var new_kind = (SelectWindowMode)(reflesh_costume == true ? 1 : 0);
                // With one flag set, mode 1 stands for costume and 0 for weapon. If that mode is
                // already shown, one redraw suffices; otherwise it is loaded out of view and the
                // shown mode is redrawn without resolving its images again.
                if (equip_selector.window_mode_ == new_kind)
                {
                    // 絵が現在のまま、再解決時
                    equip_selector.SetWindowItem(equip_selector.window_type);
                }
                else
                {
                    // 絵の再解決が必要な種別が選択されているとき
                    var shown_mode = equip_selector.window_mode_;
                    equip_selector.window_mode_ = new_kind;
                    equip_selector.SetWindowItem(equip_selector.window_type);
                    equip_selector.window_mode_ = shown_mode;
                    equip_selector.SetWindowItem(equip_selector.window_type, false);  // KindOfMemoriaが違うので、絵を再解決しない
                }
            }
        }

        public void Init()
        {
            GameSystem.instance.pool_system.CreateTag(kSpawnTag);
            // Must run before any SpawnMemoriaPrefab or Despawn, which both read this dictionary;
            // the tag created above must exist before the Init steps below spawn under it.
            prefab_dictionary_ = prefab_list_.ToDictionary(prefab_reference => prefab_reference.kind_);


            MemoriaSoundManager.PlayBgm();
            MemoriaSoundManager.LoadSe();

            InitFade();
            InitCommonUi();
            InitFigure();
            InitTab();
            InitCheckPopup();
			InitDismantlePopup();
            arosal_list = new List<UserEquipParam>();
        }

        public void Release()
        {
            EndCallBack();
        }

        protected override void EndCallBack()
        {
            MemoriaSoundManager.ReleaseSe();
            // Set before the pools are cleared, so later Despawn calls return early instead of
            // despawning again.
            this.dont_access_anymore = true;
            PoolSystem pool_system = GameSystem.instance.pool_system;
            pool_system.DespawnAll(kSpawnTag);
            pool_system.DespawnAll("Adventure");
            pool_system.DespawnAll("Character");
            pool_system.DespawnAll("Menu");
        }

        /// <summary>
        /// Spawns under any tag at zero local position and unit scale; with no parent it uses the
        /// centre anchor.
        /// </summary>
        public Transform Spawn(string tag, Transform body, Transform parent = null)
        {
            PoolSystem pool_system = GameSystem.instance.pool_system;
            if (parent == null)
            {
                parent = prefab_manager_.GetAnchor(Anchor.Centor);
            }

            Transform spawnTrans
                = pool_system.Spawn(tag,
                                    body,
                                    Vector3.zero,
                                    Quaternion.identity,
                                    parent);
            spawnTrans.localPosition = Vector3.zero;
            spawnTrans.localScale = Vector3.one;
            return spawnTrans;
        }

        private void InitFade()
        {
            Transform fade_trans = Spawn(kSpawnTag, fade_prefab_);
            this.menu_fade = fade_trans.GetComponent<MenuFade>();
            Fade.instance.fade_in();

        }

        private void InitCommonUi()
        {
            Transform spawn_transform = null;
            Transform parent = null;


            // MenuNameBoard
            parent = prefab_manager_.GetAnchor(Anchor.TopLeft);
            spawn_transform = Spawn(kSpawnTag, menu_name_prefab_, parent);
            menu_name_ = spawn_transform.GetComponent<MenuNameBoard>();

            // Home Button
            parent = prefab_manager_.GetAnchor(Anchor.TopRight);
            spawn_transform = Spawn(kSpawnTag, menu_home_prefab_, parent);
            menu_home_ = spawn_transform.GetComponent<MenuHomeButton>();
        }

        public void SetNameBoardText(TabType tab_type)
        {
            string text_key;
            // kNone and kDismantle share the fixed key. Other tab types index window_object_list
            // by their enum value and use that window's name as the text key.
            if (tab_type == TabType.kNone)
            {
                text_key = "memoria";
            }
            else if (tab_type == TabType.kDismantle)
            {
                text_key = "memoria";
            }
            else
            {
                text_key = this.tab_manager.window_object_list[(int)tab_type].name;
            }
            this.menu_name_.SetNameText(text_key);
        }

        /// <summary>
        /// 特殊処理用
        /// </summary>
		public void SetNameBoardText( int nameboard_text_key_index )
		{
			// sub_content_textkeys_ and sub_content_guidance_id_ are parallel lists; the index
			// must be valid in both, and the board gets the key and guidance id at the same
			// position.
			this.menu_name_.SetNameText( this.sub_content_textkeys_[ nameboard_text_key_index ] );
			this.menu_name_.guidance_id = this.sub_content_guidance_id_[nameboard_text_key_index];
		}


        private void InitFigure()
        {
            // アドベンチャー用のSpawnTagを作成
            GameSystem.instance.pool_system.CreateTag("Adventure");

            // The figure uses its own Adventure tag, created just above, and sits under
            // adv_parent_ rather than a canvas anchor.
            Transform figure_transform = Spawn("Adventure", figure_prefab_, adv_parent_);
            figure_ctrl = figure_transform.GetComponent<FigureCtrl>();
            figure_ctrl.rootMain = adv_root_main_;
            figure_ctrl.rootSub = adv_root_sub_;

            // 女の子の絵を出す
            figure_ctrl.load("data/figure/", "figure_1003");
        }

        /// <summary>
        /// 女の子の絵を消す・出す切り替え
        /// </summary>
        public void SetFigureActive(bool flag)
        {
            // Sets is_active on every figure model; SetFigureType below likewise passes the type
            // to each one.
            foreach (var fm in figure_ctrl.figure_model_list)
            {
                fm.is_active = flag;
            }
        }

        /// <summary>
        /// 停止or動作の切り替え
        /// </summary>
        public void SetFigureType(int type)
        {
            foreach (var fm in figure_ctrl.figure_model_list)
            {
                fm.setType(type);
            }
        }

        private void InitTab()
        {
            Transform tab_trans = Spawn(kSpawnTag, tab_prefab_);
            this.tab_manager = tab_trans.GetComponent<MemoriaTabManager>();
            // Spawn reset the local position to zero, so this 30-unit x offset from the centre
            // anchor is applied afterwards; Init receives this menu before the tabs are hidden.
            tab_manager.transform.localPosition = new Vector3(30f, 0f, 0f);
            this.tab_manager.Init(this);
            this.tab_manager.SetTabActive(false);
        }

		private void InitCheckPopup()
		{
			var popup 		= Spawn(MemoriaMain.kSpawnTag , check_popup_prefab_ , front_parent_ );
			this.check_popup 	= popup.GetComponent< MemoriaCheckWindow >();
			// Spawned under front_parent_ and hidden at once; SetCheckPopup only toggles its
			// active state from then on.
			popup.gameObject.SetActive( false );
		}
		public void SetCheckPopup(bool flag)
		{
			this.check_popup.gameObject.SetActive(flag);
		}

		public void SetResultWindow(TabType type)
		{
		}

		private void InitDismantlePopup()
		{
			var popup 				= Spawn(MemoriaMain.kSpawnTag , dismantle_popup_prefab_ , front_parent_ );

			this.dismantle_popup 	= popup.GetComponent< MemoriaDismantleWindow >();
			this.dismantle_popup.Init( this );

			popup.gameObject.SetActive( false );
		}
		public void SetDismantlePopup(bool flag)
		{
			// Every call, whether showing or hiding, leaves the popup with a y scale of 0 before
			// its active state changes.
			this.dismantle_popup.transform.localScale = new Vector3( 1.0f , 0.0f , 1.0f );
			this.dismantle_popup.gameObject.SetActive(flag);
		}

        /// <summary>
        /// idの記憶の装飾品ディクショナリを返す
        /// </summary>
        /// <returns>なかったらnull</returns>
        public DictionaryEquipBase GetDictionary(int memoria_id)
        {
            // Returns the costume dictionary for kind 2, the weapon dictionary for kind 3, and
            // null for any other kind.
            DictionaryEquipBase target = null;

            DictionaryDataSystem dictionary_data_system
                = GameSystem.instance.data_system.dictionary_data_system;

            int kind = Seven.GetDictionaryKind(memoria_id);
            switch (kind)
            {
                case 2:
                    target = dictionary_data_system.GetCostumeDictionary(memoria_id);
                    break;
                case 3:
                    target = dictionary_data_system.GetWeaponDictionary(memoria_id);
                    break;
            }
            return target;
        }

        /// <summary>
        /// 指定したIDのアイテムをユーザーが何個持ってるか
        /// </summary>
        public int GetUserItemNum(int item_id)
        {
            UserParam user_param = GameSystem.instance.data_system.user_param;
            UserItemParam item = user_param.get_item_data(item_id);
            return item.item_count;
        }

        /// <summary>
        /// Makes param the main item of its kind: the first costume or weapon flagged is_main is
        /// cleared, then param is flagged. If param was already main it is cleared and set again;
        /// any other kind leaves the list empty, so only param is flagged.
        /// </summary>
        public void ChangeMemoriaMain(UserEquipParam param)
        {
            UserParam user_param = GameSystem.instance.data_system.user_param;
            List<UserEquipParam> equip_list = new List<UserEquipParam>();
            equip_list.Clear();
            switch (param.kind_)
            {
                case MemoriaKind.Costume:
                    equip_list.AddRange(user_param.costume_list);
                    break;

                case MemoriaKind.Weapon:
                    equip_list.AddRange(user_param.weapon_list);
                    break;
            }

            foreach (UserEquipParam equip in equip_list)
            {
                if (equip.is_main == true)
                {
                    equip.is_main = false;
                    break;
                }
            }

            param.is_main = true;
        }

        // 舞踏スキル再生ボタン表示系
        public void SetOpenInfoButton(UserEquipParam param, Action open_ = null, Action end_ = null)
        {
            if (this.info_button_ == null)
            {
                // Spawned under the Menu tag at the bottom-left anchor, so EndCallBack's Menu
                // despawn covers it too. A call while a button exists is ignored and keeps the
                // earlier param and callbacks.
                Transform info = pool_system.Spawn("Menu", info_button_prefab_, 
                                                           Vector3.zero, 
                                                           Quaternion.identity, 
                                                           prefab_manager_.GetAnchor(Anchor.BottomLeft));
                this.info_button_ = info.GetComponent<OpenInfoButton>();
                this.info_button_.parent_ = prefab_manager_.GetAnchor(Anchor.Centor);
                this.info_button_.SetOpenMemoria(param, open_, end_);
            }
        }

        public void DespawnOpenInfoButton()
        {
            if (this.info_button_ != null)
            {
                // Despawns at once and clears the field, so the next SetOpenInfoButton spawns a
                // fresh button.
                pool_system.Despawn("Menu", this.info_button_.transform, 0.0f);
                this.info_button_ = null;
            }
        }


        PoolSystem pool_system { get { return GameSystem.instance.pool_system; } }
    }
}
