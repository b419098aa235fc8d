/*
 * Holds the newbie tutorial flag and runs Lua-driven tutorial and guidance flows as coroutines. It
 * also manages one pooled spawn tag at a time, and all tutorial UI is spawned under that tag and
 * despawned together. Newbie flows start through RunNewbie or RunContinuous, which create a tag,
 * run the Lua prepare step and then the flow. Guidance flows are queued by RunGuidance and started
 * by OnSceneLoaded when their target scene loads; afterwards they are marked done in the user's
 * saved guidance list. Start must run before tags are created, because it builds the scene
 * controller that CreateTag reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using tm.Extensions;
using System.Linq;

namespace Tutorial
{
    public class TutorialSystem : MonoBehaviour
    {
        public enum TutorialScriptKind
        {
            newbie,
            guidance
        }

        ///ヒエラルキー上に表示されるオブジェクトの名前を突合して生成するので注意.
        public const string TUTORIAL_SPAWN_TAG = "Tutorial_Prefabs";
        /// <summary>
        /// Added to each spawned panel's depth on spawn and subtracted again on despawn, so a panel
        /// at depth 10 sits at 2010 while it is shown.
        /// </summary>
        public const int MASK_DEPTH = 2000;
        public const string MASK_NAME = "TUTORIAL_MASK";
        /// <summary>
        /// Means no flag is set; is_newbie_tutorial is false for it because the value is below 0.
        /// </summary>
        private const GameDefine.TUTORIAL_FLAG kDefault_flag = (GameDefine.TUTORIAL_FLAG)(-1);

        [HideInInspector]
		public bool SkipRequested = true;

		public List<int> disabled_skill_slots = new List<int> ();

        /// <summary>
        /// Bumped on every created tag, so each tag gets a new pool name: Tutorial_Prefabs1, then
        /// Tutorial_Prefabs2, and so on.
        /// </summary>
        private int current_spawn_tag_count = 0;
        public bool prevent_friendship_skill { get; set; }
        public bool is_returning_from_tutorial_mission { get; set; }
        private GameDefine.TUTORIAL_FLAG newbie_flag_ = kDefault_flag;
        private TutorialSceneCtrl scene_ctrl_;
        public List<GameObject> tutorial_prefabs_;        
		/// <summary>
		/// For each API name, a first-in-first-out queue of callbacks waiting for that
		/// communication to end.
		/// </summary>
		private Dictionary<string, List<Action>> on_communication_ended_ = new Dictionary<string, List<Action>>();
        private TagCreationInfo tag_info_;
        public Dictionary<GameDefine.TUTORIAL_FLAG, List<NewbieTutorialData>> newbie_data;
        /// <summary>
        /// Maps guidance entries to the script string passed to CallFlow; it is null until guidance
        /// is loaded, which is what is_guidance_loaded tests.
        /// </summary>
        private Dictionary<GuidanceData, string> debug_guidance_dict;
        public List<List<int>> TUTORIAL_PLAYER_WTS { get; set; }
        public List<List<int>> TUTORIAL_ENEMY_WTS { get; set; }
        public int friend_skill_lot { get; set; }
        public bool force_charge_chain { get; set; }

        /// <summary>
        /// RunGuidance queues flows here, and they wait until a scene named target_scene_name
        /// loads; each RunGuidance call overwrites the target.
        /// </summary>
        string target_scene_name = string.Empty;
        List<IEnumerator> next_scene_guidances = new List<IEnumerator>();

        private string current_tag_name{ get{ return (TUTORIAL_SPAWN_TAG + current_spawn_tag_count); } }
        public string mask_object_name{ get; private set; }
        public bool force_party_sort{ get; private set; }
        public List<int> force_party_sort_character { get; private set; }
        public Dictionary<Weapon, int> force_party_sort_weapon { get; private set; }
        public float tap_delay { get; set; }
        public SceneCtrl scene_ctrl{ get{ return this.scene_ctrl_; } }
        public bool is_newbie_tutorial 
        { 
            get {
                // True only for flags from 0 up to, but not including, INTRODUCTION_END; the -1
                // default and every later flag give false.
                return (0 <= newbie_flag_ && newbie_flag_ < GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_INTRODUCTION_END); 
            }
        }

        public bool tutorial_preload_required
        {
            get
            {
                // Preloading is needed only while the newbie tutorial is still running and the
                // flag is before the ask-preload-02 step.
                return is_newbie_tutorial && newbie_flag_ < GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_ASK_PRELOAD_02;
            }
        }

        /// <summary>
        /// Goes through the flag setter, so the weapon-list rules there apply; clearing
        /// debug_guidance_dict makes is_guidance_loaded false until guidance is read again.
        /// </summary>
        public void Reset()
        {
            newbie_tutorial_flag = kDefault_flag;
            newbie_data = null;
            party_initialized = false;
            debug_guidance_dict = null;
        }

        public bool party_initialized{ get; set; }

        public GameDefine.TUTORIAL_FLAG newbie_tutorial_flag {
            get {
                return this.newbie_flag_;
            }
            set {
                LOG(string.Format("TUTORIAL FLAG {0} TO {1}", this.newbie_flag_, value));

                newbie_flag_ = value;


                // Once the flag reaches INTRODUCTION_END the tutorial WT lists are dropped; before
                // that, they are built only on a set where they are still null.
                if (newbie_flag_ >= GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_INTRODUCTION_END)
                {
                    TUTORIAL_PLAYER_WTS = null;
                    TUTORIAL_ENEMY_WTS = null;
                    return;
                }

                if(TUTORIAL_PLAYER_WTS == null){

                    TUTORIAL_PLAYER_WTS = new List<List<int>>();
                    TUTORIAL_ENEMY_WTS = new List<List<int>>();
                    // One list instance is added twice to each side, so all four entries are the
                    // same list of ids 10, 20, 30, 40.
                    var wt_id_list = new List<int> { 10, 20, 30, 40 };
                    TUTORIAL_PLAYER_WTS.Add(wt_id_list);
                    TUTORIAL_PLAYER_WTS.Add(wt_id_list);
                    TUTORIAL_ENEMY_WTS.Add(wt_id_list);
                    TUTORIAL_ENEMY_WTS.Add(wt_id_list);
                }
            }
        }

        public bool NoTag { get { return (tag_info_ == null); } }

        public bool is_replaying_guidance
        {
            get;
            private set;
        }

        /// <summary>
        /// During a guidance replay the callback runs at once instead of being queued.
        /// </summary>
        public void RegistCallback_OnCommunicationEnded(string api_name, Action callback)
        {
            if (!is_replaying_guidance)
            {
                if (!on_communication_ended_.ContainsKey(api_name))
                {
                    on_communication_ended_.Add(api_name, new List<Action>());
                }

                LOG("Waiting Communication order has been regist. Target: " + api_name, "Orange", true);

                on_communication_ended_[api_name].Add(callback);
            }
            else
            {
                callback.Invoke();
            }
            return;
        }

		/// <summary>
		/// Each call runs only the oldest queued callback for the name and removes it, and the key
		/// is dropped with the last one; two registrations need two calls. An unknown name does
		/// nothing.
		/// </summary>
		public void Call_OnCommunicationEnded(string api_name)
		{
			LOG ("Communication has been finished. Target: " + api_name, "Orange", true);
            List<Action> callback_handlers = null;
			if (on_communication_ended_.TryGetValue (api_name, out callback_handlers)) {
				callback_handlers [0].Invoke ();
                if(1 < callback_handlers.Count)
                {
                    callback_handlers.RemoveAt(0);
                }
                else
                {
                    callback_handlers.Clear();
                    on_communication_ended_.Remove(api_name);
                }
			}
        }

        /// <summary>
        /// Finds the prefab by exact GameObject name and spawns it into the current tag under the
        /// requested anchor of the scene's anchor holder. It then raises the panel depth, so
        /// CreateTag must run first.
        /// </summary>
        public Transform SpawnRequest(string prefab_name, int anchor)
        {
            GameObject prefab = tutorial_prefabs_.Find(go => go.name == prefab_name);
            Transform an = GetAnchor((Anchor)anchor);
            Transform spawned_panel = GameSystem.instance.pool_system.Spawn(current_tag_name, prefab.transform, Vector3.zero, Quaternion.identity, an);
            UIPanel p = spawned_panel.GetComponent<UIPanel>();
            p.depth += MASK_DEPTH;
            return spawned_panel;
        }

        /// <summary>
        /// Mirrors SpawnRequest by moving the panel to the centre anchor and lowering its depth
        /// before returning it to the pool. It uses the current tag, so spawn and despawn must
        /// happen under the same tag count.
        /// </summary>
        public void DespawnRequest(Transform spawned)
        {
            spawned.parent = GetAnchor (Anchor.Centor);
            spawned.GetComponent<UIPanel>().depth -= MASK_DEPTH;
            GameSystem.instance.pool_system.Despawn (current_tag_name, spawned, 0.0f);
        }

        /// <summary>
        /// Uses the menu's current scene main when there is one; otherwise it scans the root
        /// objects for a BattleMain and returns its UI control. Any other scene gives null.
        /// </summary>
        public IAnchorHolder GetAnchorHolder()
        {
            if (MenuMainBase.current_scene_main != null)
            {
                return MenuMainBase.current_scene_main.GetComponent<IAnchorHolder>(); //MenuMain attaches IAnchorHolder component dynamically.
            }
            else
            {
                var root_objects = Utility.RootObjectsOfScene;
                foreach(var obj in  root_objects)
                {
                    var battle_main = obj.GetComponent<BattleMain>();
                    if (battle_main != null)
                    {
                        return battle_main.ui_control;
                    }
                }
            }
            return null;
        }

        Transform GetAnchor(Anchor anchor)
        {
            var anchor_holder = GetAnchorHolder();
            if (anchor_holder == null)
            {
                LOG_ERROR("Getting anchor was failed.");
                return null;
            }
            return anchor_holder.GetAnchor(anchor);
        }

        /// <summary>
        /// Builds the tutorial scene controller and subscribes to scene loads; OnDestroy removes
        /// that subscription.
        /// </summary>
        void Start()
        {
            this.InitializePrepareParameters();

            this.scene_ctrl_ = new TutorialSceneCtrl();
            this.scene_ctrl_.initialize(GameSystem.instance.fade);

            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
            force_charge_chain = false;
        }

        void InitializePrepareParameters()
        {
            force_party_sort = false;
            force_party_sort_character = null;
            force_party_sort_weapon = null;
            tap_delay = 0.5f;
        }

        /// <summary>
        /// Only one tag exists at a time; calling this while a tag exists does nothing. The new tag
        /// records the previous, current and next scene names and the real time of creation.
        /// </summary>
        public void CreateTag()
        {
            if (tag_info_ == null)
            {
                var info = new TutorialSystem.TagCreationInfo();
                current_spawn_tag_count++;
                info.holding_tag_ = GameSystem.instance.pool_system.CreateTag(current_tag_name);
                info.prev_scene_ = scene_ctrl_.previous_scene.name_;
                info.current_scene_ = scene_ctrl_.current_scene.name_;
                info.next_scene_ = scene_ctrl_.next_scene.name_;
                info.creation_time_ = Time.realtimeSinceStartup;
                this.tag_info_ = info;
                LOG("Tutorial Tag Created", "Purple", true);
            }
            else
            {
                LOG_ERROR("Tutorial Tag Creation FAILED");
            }
        }

        /// <summary>
        /// Despawns everything under the tag in one call and then forgets the tag, so NoTag becomes
        /// true.
        /// </summary>
        public void DestroyTag()
        {
            if (tag_info_ != null)
            {
                GameSystem.instance.pool_system.DespawnAll(this.tag_info_.holding_tag_.tag_name_);
                this.tag_info_ = null;
                LOG("Tutorial Tag Destroyed", "Purple", true);
            }
            else
            {
                LOG_ERROR("Tutorial Tag Destruction FAILED");
            }
        }

        public void RunNewbie_BATTLE_DEBUG(int flag, int order)
        {
            var opener = new TutorialFileReader();
            var data = opener.ReadDebugNewbieLua(flag, order);
            RunNewbie(data);
        }

        /// <summary>
        /// A new newbie flow replaces a running one. When a tag exists, every coroutine on this
        /// component stops, and the tag and its UI are removed first. The prepare step runs
        /// synchronously before the flow starts.
        /// </summary>
        public void RunNewbie(NewbieTutorialData data)
        {
            if (!NoTag)
            {
                StopAllCoroutines();
                DestroyTag();
                Debug.LogWarning("COROUTINE STOPPED");
            }
            var reader = new LuaFunctions();
            reader.CallPrepare(data)();
            var root_of_flow = reader.CallFlow(data);
            StartCoroutine(RootOfFlow(root_of_flow));
        }

        /// <summary>
        /// The tag lives as long as the flow and is destroyed only when the flow runs to its end.
        /// </summary>
        IEnumerator RootOfFlow(Func<IEnumerator> flow)
        {
            CreateTag();
            yield return StartCoroutine(flow());
            DestroyTag();
        }

        /// <summary>
        /// Replaces the current tag with a fresh one and runs the script at position order in the
        /// flag's list; newbie_data must already be loaded. Unlike RootOfFlow, it leaves the new
        /// tag in place when the flow ends.
        /// </summary>
        public IEnumerator RunContinuous(int flag, int order)
        {
            var tutorial_data = newbie_data[(GameDefine.TUTORIAL_FLAG)flag][order];
            DestroyTag();
            CreateTag();
            var caller = new LuaFunctions();
            caller.CallPrepare(tutorial_data)();
            var flow = caller.CallFlow(tutorial_data);
            LOG("CONTINUOUS = " + tutorial_data.file_name, color_name: "Yellow", bold: true);

            yield return StartCoroutine(flow());
        }

        /// <summary>
        /// Sends the flag-advance request and waits for it to end, then reads the flag. If the
        /// tutorial has ended, it logs in again, waits for that login, and clears two common voice
        /// sounds.
        /// </summary>
        public IEnumerator FlagMoveNext(GameDefine.TUTORIAL_FLAG next_flag)
        {
            var flag_next_api = new TutorialMoveNextAPI();
            flag_next_api.Request((int)next_flag);
            yield return flag_next_api.WaitForEnd();

            if (newbie_tutorial_flag >= GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_INTRODUCTION_END)
            {
                var re_login_api = new loginAPI();
                re_login_api.auth_id = user_param.auth_id;
                re_login_api.app_version = GameSystem.instance.app_version;
                re_login_api.Request();
                while(!re_login_api.is_end)
                {
                    yield return null;
                }

                GameSystem.instance.sound_ctrl.SoundDataClear("vo_common_1001");
                GameSystem.instance.sound_ctrl.SoundDataClear("vo_common_1003");
            }
        }

        private UserParam user_param { get { return GameSystem.instance.data_system.user_param; } }

        public void ForcePartySortCharacter(List<int> character_ids)
        {
            this.force_party_sort = true;
            this.force_party_sort_character = character_ids;
        }

        /// <summary>
        /// Maps each weapon type to its position in the list, which gives its sort rank; a repeated
        /// type makes Dictionary.Add throw.
        /// </summary>
        public void ForcePartySortWeapon(List<Weapon> weapon_types)
        {
            this.force_party_sort = true;
            var weapon_dict = new Dictionary<Weapon, int>();
            for(int i = 0; i < weapon_types.Count; i++)
            {
                weapon_dict.Add(weapon_types[i], i);
            }
            this.force_party_sort_weapon = weapon_dict;
        }

        /// <summary>
        /// Downloads the tutorial asset bundle first, then reads all newbie scripts into
        /// newbie_data, keyed by flag.
        /// </summary>
        public IEnumerator LoadNewbieData()
        {
            var data_info = new AssetsDataLoad.AssetsData();
            data_info.path = "AssetBundle/Guidance/";
            data_info.name = "tutorial_000";
            data_info.is_platform = true;
            yield return StartCoroutine(GameSystem.instance.assets_data_load.downloadAsset(data_info));
            var reader = new TutorialFileReader();
            yield return StartCoroutine(reader.ReadAllNewbieLua((all_data) =>
            {
                newbie_data = all_data;
            }));
        }

        public bool is_guidance_loaded
        {
            get
            {
                return (debug_guidance_dict != null);
            }
        }

        public IEnumerator InitializeGuidanceFlag()
        {
            //新しいものを全部突合する.
            yield return StartCoroutine(new TutorialFileReader().ReadGuidanceData(OnGuidanceLoaded));
        }

        /// <summary>
        /// Merges loaded guidance into the saved list. An empty list takes every loaded entry;
        /// otherwise only entries with an unsaved flag_id are appended, so existing is_done states
        /// are kept.
        /// </summary>
        private void OnGuidanceLoaded(bool is_loaded, Dictionary<GuidanceData, string> data_dict)
        {
            debug_guidance_dict = data_dict;

            if (user_param.guidance_data_list.Count == 0)
            {
                user_param.guidance_data_list = data_dict.Select(data_script_pair => data_script_pair.Key).ToList();
            }
            else
            {
                foreach(var data_script_pair in data_dict)
                {
                    var param = user_param.guidance_data_list.Find(data => data.flag_id == data_script_pair.Key.flag_id);
                    if (param == null)
                    {
                        user_param.guidance_data_list.Add(data_script_pair.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Queues the flow instead of running it; OnSceneLoaded starts it when data.target_scene
        /// loads. If no script matches flag_id, the default pair gives a null script.
        /// </summary>
        public void RunGuidance(GuidanceData data)
        {
            // NewbieでもTagが作られていないなら作る. e.g. prev_scene == next_scene
            if (NoTag)
            {
                CreateTag();
            }
            var reader = new LuaFunctions();
            var script_pair = debug_guidance_dict.SingleOrDefault(scripts => (scripts.Key.flag_id == data.flag_id));
            var flow = reader.CallFlow(data, script_pair.Value);

            target_scene_name = data.target_scene;
            this.next_scene_guidances.Add(GuidanceFlow(data, flow));
        }

        //ガイダンスのリプレイ. これはガイダンスシーンで開かれる.
        public IEnumerator ReplayGuidance(int guidance_id)
        {
            // While a replay is running, any later replay request ends at once.
            if (is_replaying_guidance)
            {
                yield break;
            }

            //ユーザーデータが削除されていることを想定して. guidance_dictは変化しない想定
            if (NoTag)
            {
                CreateTag();
            }
            // While this is set, communication callbacks run immediately, and a replay never marks
            // the guidance done.
            is_replaying_guidance = true;
            // Single needs exactly one guidance with this id, or it throws.
            var guidance_data = debug_guidance_dict.Single(guidance => guidance.Key.flag_id == guidance_id);
            yield return (new LuaFunctions().CallFlow(guidance_data.Key, guidance_data.Value)());
            is_replaying_guidance = false;
        }

        /// <summary>
        /// After the flow ends, marks the matching saved entry done and saves; this depends on
        /// OnGuidanceLoaded having added that entry.
        /// </summary>
        IEnumerator GuidanceFlow(GuidanceData data, Func<IEnumerator> flow)
        {
            yield return flow();
            var data_in_param = user_param.guidance_data_list.Find(guidance_data => guidance_data.flag_id == data.flag_id);
            data_in_param.is_done = true;
            GameSystem.instance.data_system.SaveParam();
        }

        /// <summary>
        /// Starts the queued guidance only when the loaded scene's name matches the target, and
        /// other loads keep the queue. Outside the newbie tutorial, pending communication callbacks
        /// are dropped first. The flows run on the coroutine manager, so StopAllCoroutines here
        /// does not stop them.
        /// </summary>
        void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            if (next_scene_guidances.IsNullOrEmpty()) return;
            if (target_scene_name != scene.name) return;
            if (!is_newbie_tutorial)
            {
                on_communication_ended_.Clear();
            }
            foreach (var guidance in next_scene_guidances)
            {
                GameSystem.instance.coroutine_manager.Run(guidance);
            }
            next_scene_guidances.Clear();
            target_scene_name = string.Empty;
        }

        public void LOG(string msg, string color_name = null, bool bold = false, UnityEngine.Object context = null)
        {
        }

        public void LOG_WARN(string msg, string color_name = null, bool bold = false)
        {
        }

        public void LOG_ERROR(string msg, string color_name = null, bool bold = false)
        {
        }

        /// <summary>
        /// A null colour leaves the text uncoloured, and bold wraps the result.
        /// </summary>
        string Colored(string msg, string col_name, bool bold)
        {
            var colored_msg = col_name == null ? msg : msg.Coloring(col_name);
            return bold ? colored_msg.Bold() : colored_msg;
        }

        void OnDestroy()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        /// <summary>
        /// Describes the active spawn tag, with the scene names and real time at which it was made.
        /// </summary>
        private class TagCreationInfo
        {
            public string prev_scene_;
            public string next_scene_;
            public string current_scene_;
            public float creation_time_;
            public PoolSystem.TagData holding_tag_;
        }
    }
}
