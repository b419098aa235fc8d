/*
 * Exposes a Lua library of tutorial commands that spawn, animate, highlight and remove guide UI
 * and tweak battle, button and camera state. Most Lua-facing functions read and check their
 * arguments at once, then hand a named coroutine factory to add_coroutine_, so the scene work runs
 * later as a coroutine rather than inside the Lua call. Spawning functions reserve an integer id
 * when called and return it to Lua. The spawned Transform is stored under that id only when its
 * coroutine runs, and later commands such as UpdateMessage, DirectionalMove, ChangeMaskColor and
 * Delete look objects up by that id. Highlight and Delight share per-object undo records, so a
 * Delight can only undo a Highlight that has already run.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLua;


namespace Tutorial
{
    /// <summary>
    /// Registered with the Lua state through OpenLib; lib_name is the table name scripts see.
    /// Instance state (id counter, spawned objects, highlight records, added animations) persists
    /// across calls, so one instance should serve a whole tutorial.
    /// </summary>
    public class GuideFunctions : ILuaLib
    {

        /// <summary>
        /// Returned to Lua as the count of result values; spawning functions push their reserved id
        /// just before returning it, so the script gets that id back.
        /// </summary>
        const int PUSH_INTEGER = 1;

        const string k_func_DEBUG_LOG = "DEBUG_LOG";

        /// <summary>
        /// These strings are the Lua function names in OpenLib and also the keys given to
        /// add_coroutine_. k_func_create_finger and k_func_create_teacher are also passed as prefab
        /// names to the spawner.
        /// </summary>
        const string k_func_create_finger = "Finger";
        const string k_func_create_target_finger = "TargetFinger";
        const string k_func_create_mask = "Mask";
        const string k_func_color_mask = "ChangeMaskColor";
        const string k_func_create_message = "Message";
        const string k_func_update_message = "UpdateMessage";
        const string k_func_create_message_t_ = "MessageTeacher";
        const string k_func_create_teacher = "Teacher";
        const string k_func_create_attribute = "Attribute";
        const string k_func_directional_move = "DirectionalMove";
        const string k_func_guidance_texture = "CreateTexture";
        const string k_func_load_texture = "LoadTexture";
        const string k_func_delete = "Delete";
        const string k_func_highlight = "Highlight";
        const string k_func_delight = "Delight";

        const string k_func_button_active = "ButtonActive";
        const string k_func_collider_active = "ColliderActive";
        const string k_func_button_state = "ButtonState";
        const string k_func_continuous = "Continuous";
        const string k_func_scroll = "Scroll";
        const string k_func_voice = "Voice";

        const string k_func_mod_camera_depth = "ModifyCameraDepth";
        const string k_func_copy_camera = "CopyCamera";
        const string k_func_mod_camera_target = "ModifyCameraTargetLayer";
        const string k_func_Guidance = "ShowGuidance";
        const string k_func_CREATE_TAG = "CREATE_TAG";
        const string k_func_REMOVE_TAG = "REMOVE_TAG";
        const string k_func_force_friend_skill = "ForceFriendSkill";
        const string k_func_force_charge_chain = "ForceChargeChain";
        const string k_func_disable_skill_slots = "SetDisableSkillSlots";
        const string k_func_force_battle_command = "ForceBattleCommand";
        const string k_func_drag_enabled = "SetDragEnabled";
        const string k_func_monobehaviour_enabled = "SetMonobehaviourEnabled";

        /// <summary>
        /// Must be assigned by the owner before any Lua call, or every enqueuing function throws.
        /// It receives a key and a factory rather than a started IEnumerator, so the coroutine
        /// body, and any scene lookup in it, only begins when the receiver invokes the factory.
        /// </summary>
        public System.Action<string, System.Func<IEnumerator>> add_coroutine_;
        /// <summary>
        /// Last id handed out; the first spawn gets 1. It is bumped at Lua call time, so an id is
        /// consumed even if its coroutine later bails out without spawning.
        /// </summary>
        int id_of_last_creation_ = 0;
        /// <summary>
        /// Undo records from HighlightCoroutine, keyed by the exact object name string passed to
        /// Highlight; DelightCoroutine consumes and removes them.
        /// </summary>
        Dictionary<string, TempHighlightSetting> instance_to_highlight_data_ = new Dictionary<string, TempHighlightSetting>();
        /// <summary>
        /// Maps reserved ids to spawned guide Transforms. Entries appear when SendSpawnRequest runs
        /// and disappear in Delete/AnimateDelete, so lookups before the spawn coroutine has run or
        /// after deletion throw KeyNotFoundException.
        /// </summary>
        Dictionary<int, Transform> id_to_spawned_object_ = new Dictionary<int, Transform>();
        /// <summary>
        /// Everything HighlightCoroutine changed on one target, so DelightCoroutine can reverse
        /// exactly those changes.
        /// </summary>
        private class TempHighlightSetting
        {
            /// <summary>
            /// destroy_after_lighting marks a UIPanel that Highlight added itself (removed on
            /// Delight); otherwise the panel existed and only its depth is lowered back.
            /// parent_panel_changed tells Delight to re-notify child widgets.
            /// </summary>
            public class PanelSetting
            {
                public UIPanel target_panel;
                public bool destroy_after_lighting = false;
                public bool parent_panel_changed = false;
                public GameObject target_go;
            }
            public List<PanelSetting> panel_setting_list = new List<PanelSetting>();
            /// <summary>
            /// Descendant objects moved to the UIMain layer, each with its original layer number to
            /// restore.
            /// </summary>
            public Dictionary<GameObject, int> layer_changed_objects = new Dictionary<GameObject, int>();
        }
        public string lib_name { get { return "TutorialGuide";}}
        /// <summary>
        /// DirectionalMoveAnimation components added per guide id; Delete destroys them before
        /// removing the guide. Repeated DirectionalMove calls on one id append further components
        /// to the same list.
        /// </summary>
        Dictionary<int, List<MonoBehaviour>> temp_animations = new Dictionary<int, List<MonoBehaviour>>();
        /// <summary>
        /// Builds the library table from the name/function pairs; L_NewLib leaves that table on the
        /// Lua stack.
        /// </summary>
        public int OpenLib(ILuaState lua)
        {
            lua.L_NewLib(new NameFuncPair[]{
                    new NameFuncPair(k_func_DEBUG_LOG, DebugLog),
                    new NameFuncPair(k_func_create_finger, CreateFinger),
                    new NameFuncPair(k_func_create_target_finger, CreateTargetFinger),
                    new NameFuncPair(k_func_create_mask, CreateMask),
                    new NameFuncPair(k_func_color_mask, ChangeMaskColor),
                    new NameFuncPair(k_func_create_message, CreateMessage),
                    new NameFuncPair(k_func_update_message, UpdateMessage),
                    new NameFuncPair(k_func_create_message_t_, CreateMessageTeacher),
                    new NameFuncPair(k_func_create_teacher, CreateTeacher),
                    new NameFuncPair(k_func_create_attribute, CreateAttribute),
                    new NameFuncPair(k_func_directional_move, DirectionalMove),
                    new NameFuncPair(k_func_guidance_texture, CreateTexture),
                    new NameFuncPair(k_func_load_texture, LoadTexture),
                    new NameFuncPair(k_func_delete, Delete),
                    new NameFuncPair(k_func_highlight, Highlight),
                    new NameFuncPair(k_func_delight, Delight),
                    new NameFuncPair(k_func_button_active, SetButtonActive),
                    new NameFuncPair(k_func_button_state, SetButtonState),
                    new NameFuncPair(k_func_collider_active, SetColliderActive),
                    new NameFuncPair(k_func_continuous, RunContinuous),
                    new NameFuncPair(k_func_scroll, Scroll),
                    new NameFuncPair(k_func_voice, PlayVoice),
                    new NameFuncPair(k_func_mod_camera_depth, SetCameraDepth),
                    new NameFuncPair(k_func_copy_camera, CopyCamera),
                    new NameFuncPair(k_func_mod_camera_target, ModifyCameraTargetLayer),
                    new NameFuncPair(k_func_Guidance, ShowGuidance),
                    new NameFuncPair(k_func_CREATE_TAG, CREATE_TAG),
                    new NameFuncPair(k_func_REMOVE_TAG, REMOVE_TAG),
                    new NameFuncPair(k_func_force_friend_skill, ForceFriendSkill),
                    new NameFuncPair(k_func_force_charge_chain, ForceChargeChain),
                    new NameFuncPair(k_func_disable_skill_slots, SetDisableSkillSlots),
                    new NameFuncPair(k_func_force_battle_command, ForceBattleCommand),
                    new NameFuncPair(k_func_drag_enabled, SetDragEnabled),
                    new NameFuncPair(k_func_monobehaviour_enabled, SetMonobehaviourEnabled)
                    });
            // One result: the library table just pushed.
            return 1;
        }

        /// <summary>
        /// Captures everything needed to spawn later, so argument parsing and id reservation happen
        /// in the Lua call and the actual spawn happens in the coroutine.
        /// </summary>
        struct SpawnRequestData
        {
            public string prefab_name;
            public int reserved_id;
            public int anchor;
            public Vector3 coord;
        }
        /// <summary>
        /// Shared Lua calling convention for positioned guides: arg 1 is the anchor integer, args 2
        /// and 3 are local x and y. Any command using it reads its own extra arguments from index 4
        /// on.
        /// </summary>
        SpawnRequestData CreateSpawnRequest(string in_prefab_name, UniLua.ILuaState lua)
        {
            // The two-argument Vector3 constructor leaves z at 0.
            Vector3 coord = new Vector3((float)lua.L_CheckNumber(2), (float)lua.L_CheckNumber(3));
            return CreateSpawnRequest(in_prefab_name, lua.L_CheckInteger(1), coord);
        }
        /// <summary>
        /// Reserves the next id as a side effect; e.g. after two earlier spawns
        /// id_of_last_creation_ is 2, this request gets 3 and the field becomes 3.
        /// </summary>
        SpawnRequestData CreateSpawnRequest(string in_prefab_name, int in_anchor, Vector3 in_coord)
        {
            return new SpawnRequestData{
                prefab_name = in_prefab_name,
                reserved_id = id_of_last_creation_ = id_of_last_creation_ + 1,
                anchor = in_anchor,
                coord = in_coord,
            };
        }
        /// <summary>
        /// Spawns through the tutorial system under the given anchor, then resets local rotation
        /// and scale and applies the requested local position, so prefab transforms don't leak into
        /// the layout.
        /// </summary>
        Transform SendSpawnRequest(SpawnRequestData spawn_data)
        {
            var spawned = tutorial_system.SpawnRequest(spawn_data.prefab_name, spawn_data.anchor);
            spawned.localPosition = spawn_data.coord;
            spawned.localScale = Vector3.one;
            spawned.localRotation = Quaternion.identity;
            // Ids come from a strictly increasing counter, so Add never meets a duplicate key
            // here; a request sent twice would throw.
            id_to_spawned_object_.Add(spawn_data.reserved_id, spawned);
            return spawned;
        }

        int DebugLog(ILuaState lua)
        {
            return PUSH_INTEGER;
        }
        IEnumerator DebugLogCoroutine(string message)
        {
            Debug.Log(message);
            yield break;
        }

        int CREATE_TAG(ILuaState lua)
        {
            return PUSH_INTEGER;
        }
        IEnumerator CreateTag()
        {
            tutorial_system.CreateTag();
            yield break;
        }

        int REMOVE_TAG(ILuaState lua)
        {
            return PUSH_INTEGER;
        }
        IEnumerator RemoveTag()
        {
            tutorial_system.DestroyTag();
            yield break;
        }

        /// <summary>
        /// Lua arg 1 becomes tutorial_system.friend_skill_lot when the coroutine runs.
        /// </summary>
        int ForceFriendSkill(ILuaState lua)
        {
            int next_stat = lua.L_CheckInteger(1);
            add_coroutine_(k_func_force_friend_skill, () => ForceFriendSkillCoroutine(next_stat));
            return PUSH_INTEGER;
        }
        IEnumerator ForceFriendSkillCoroutine(int next_stat)
        {
            tutorial_system.friend_skill_lot = next_stat;
            yield break;
        }

        int ForceChargeChain(ILuaState lua)
        {
            // ToBoolean treats nil and false as false and every other value as true, so omitting
            // the argument clears the flag.
            bool next_stat = lua.ToBoolean(1);
            add_coroutine_(k_func_force_charge_chain, () => ForceChargeChainCoroutine(next_stat));
            return PUSH_INTEGER;
        }
        IEnumerator ForceChargeChainCoroutine(bool next_stat)
        {
            tutorial_system.force_charge_chain = next_stat;
            yield break;
        }

        /// <summary>
        /// Lua arg 1 selects disable or reset; the slot numbers from arg 2 onward are only used
        /// when disabling.
        /// </summary>
        int SetDisableSkillSlots(ILuaState lua)
        {
            bool set_disables = lua.ToBoolean(1);
            var slots = LuaUtility.ParamsToIntList(lua, 2);
            add_coroutine_(k_func_disable_skill_slots, () => SetDisableSkillSlotsCoroutine(set_disables, slots));
            return PUSH_INTEGER;
        }
        IEnumerator SetDisableSkillSlotsCoroutine(bool set_disable, List<int> skill_slots)
        {
            // Disabling replaces the system's list with the parsed one; re-enabling clears
            // whatever list the system currently holds rather than assigning an empty one.
            if (set_disable)
            {
                tutorial_system.disabled_skill_slots = skill_slots;
            }
            else
            {
                tutorial_system.disabled_skill_slots.Clear();
            }
            yield break;
        }

        int ForceBattleCommand(ILuaState lua)
        {
            // Arg 1 is a GameObject.Find path, arg 2 the skill slot to force.
            string battle_command_root = lua.L_CheckString(1);
            int force_skill_slot = lua.L_CheckInteger(2);
            add_coroutine_(k_func_force_friend_skill, () => ForceBattleCommandCoroutine(battle_command_root, force_skill_slot));
            return PUSH_INTEGER;
        }
        IEnumerator ForceBattleCommandCoroutine(string object_root, int force_skill_slot)
        {
            var go = GameObject.Find(object_root);
            // Reuses a TutorialBattleCommandController already on the object, otherwise adds one,
            // then asks it to select the slot.
            var controller = go.GetComponent<TutorialBattleCommandController>() ?? go.AddComponent<TutorialBattleCommandController>();
            controller.ForceSelect(force_skill_slot);
            yield break;
        }

        int SetDragEnabled(ILuaState lua)
        {
            // Arg 1 is a GameObject.Find path; every MenuDragScrollView under it, including on the
            // root, gets enabled set to arg 2.
            string root_obj_full_name = lua.L_ToString(1);
            bool enabled = lua.ToBoolean(2);

            add_coroutine_(k_func_drag_enabled, () => DisableDrags(root_obj_full_name, enabled));
            return PUSH_INTEGER;
        }
        IEnumerator DisableDrags(string root, bool next_enabled)
        {
            var go = GameObject.Find(root);
            foreach(var compo in go.GetComponentsInChildren<MenuDragScrollView>())
            {
                compo.enabled = next_enabled;
            }
            yield break;
        }

        /// <summary>
        /// Lua args: anchor, x, y, rotation in degrees. Returns the reserved guide id to the
        /// script.
        /// </summary>
        int CreateFinger(ILuaState lua)
        {
            var spawn_request = CreateSpawnRequest(k_func_create_finger, lua);
            var degree = (float)lua.L_CheckNumber(4);
            // Flip is chosen only for angles strictly between 1 and 180: 90 flips horizontally,
            // while 0, 1 and 180 don't.
            var is_flip = degree > 1f && degree < 180f;

            add_coroutine_(k_func_create_finger, ()=> CreateSpriteGuideCoroutine(spawn_request, degree, is_flip));

            lua.PushInteger(spawn_request.reserved_id);
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Same arguments and return as CreateFinger, but x and y become an offset from an enemy's
        /// HP gauge, resolved when the coroutine runs.
        /// </summary>
        int CreateTargetFinger(ILuaState lua)
        {
            var spawn_request = CreateSpawnRequest(k_func_create_finger, lua);
            var degree = (float)lua.L_CheckNumber(4);
            var is_flip = degree > 1f && degree < 180f;

            add_coroutine_(k_func_create_finger, ()=> CreateTargetFingerCoroutine(spawn_request, degree, is_flip));

            lua.PushInteger(spawn_request.reserved_id);
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Shared by finger, teacher and attribute guides: spawns, rotates about Z by the given
        /// degrees and sets the flip of the first UISprite found under the object.
        /// </summary>
        IEnumerator CreateSpriteGuideCoroutine(SpawnRequestData spawn_request, float rotation_degree, bool is_flip)
        {
            var guide = SendSpawnRequest(spawn_request);
            guide.localRotation = Quaternion.Euler(0f, 0f, rotation_degree);
            guide.GetComponentInChildren<UISprite>().flip = is_flip? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
            yield break;
        }
        IEnumerator CreateTargetFingerCoroutine(SpawnRequestData spawn_request, float rotation_degree, bool is_flip)
        {
            // Assumes the anchor holder is a BattleUIControl. The coroutine waits frame by frame
            // until the battle state has an acting character before reading enemy positions.
            var battle_main = (tutorial_system.GetAnchorHolder() as BattleUIControl).battle_main;
            while(battle_main.battle_state.action_chara_ == null)
            {
                yield return null;
            }

            // Picks the last enemy in the list whose target circle is inactive in the hierarchy;
            // if every circle is active the offset is applied to the zero vector.
            Vector3 target_coord = Vector3.zero;
            foreach(var enemy in battle_main.battle_state.enemy_list)
            {
                if(!enemy.HPGauge.target_circle_.gameObject.activeInHierarchy)
                {
                    target_coord = enemy.HPGauge.transform.localPosition;
                }
            }
            // E.g. gauge at (120, 40, 0) with Lua offset (0, 50) puts the finger at (120, 90, 0).
            spawn_request.coord = target_coord + spawn_request.coord;

            var guide = SendSpawnRequest(spawn_request);
            guide.localRotation = Quaternion.Euler(0f, 0f, rotation_degree);
            guide.GetComponentInChildren<UISprite>().flip = is_flip? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
            yield break;
        }

        /// <summary>
        /// Lua args 1 to 4 are alpha, red, green, blue; anchor and position are fixed, so only the
        /// color varies. Returns the reserved id.
        /// </summary>
        int CreateMask(ILuaState lua)
        {
            const string k_mask = "TutorialMask";

            var spawn_request = CreateSpawnRequest(k_mask, 5, Vector3.zero);
            var mask_color = GetColor(lua, 1);

            add_coroutine_(k_func_create_mask, ()=> CreateMaskCoroutine(spawn_request, mask_color));

            lua.PushInteger(spawn_request.reserved_id);
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Reads four consecutive Lua args as A, R, G, B and reorders them into Unity's RGBA. A
        /// missing arg counts as 0, so Mask(1) gives opaque black and Mask() gives fully
        /// transparent black.
        /// </summary>
        Color GetColor(ILuaState lua, int argb_start_index)
        {
            var argb = new List<float>(4);
            for(int i = argb_start_index; i < argb_start_index + 4; i++)
            {
                argb.Add(lua.IsNoneOrNil(i)? 0f : (float)lua.L_CheckNumber(i));
            }
            return new Color(argb[1], argb[2], argb[3], argb[0]);
        }

        /// <summary>
        /// Allows one mask at a time, detected through the button manager by the same name this
        /// coroutine later gives the spawned mask.
        /// </summary>
        IEnumerator CreateMaskCoroutine(SpawnRequestData spawn_request, Color color)
        {
            var mask_button = GameSystem.instance.button_manager.GetButton("TUTORIAL_MASK");
            bool already_exists = mask_button != null;
            if(already_exists)
            {
                Debug.LogWarning("Mask is already exists");
                // On this early exit nothing is spawned, so the id returned to Lua never enters
                // id_to_spawned_object_ and later ChangeMaskColor or Delete calls with it throw.
                yield break;
            }

            var mask = SendSpawnRequest(spawn_request);
            mask.name = "TUTORIAL_MASK";
            var mask_controll = mask.GetComponent<TouchableMask>();
            mask_controll.mask_color = color;
            mask_controll.TurnOn();
        }
        /// <summary>
        /// Arg 1 is the id CreateMask returned; args 2 to 5 are ARGB as in GetColor.
        /// </summary>
        int ChangeMaskColor(ILuaState lua)
        {
            int mask_ojbect_id = lua.L_CheckInteger(1);
            var mask_color = GetColor(lua, 2);
            add_coroutine_(k_func_color_mask, ()=> ChangeMaskColorCoroutine(mask_ojbect_id, mask_color));
            return PUSH_INTEGER;
        }
        IEnumerator ChangeMaskColorCoroutine(int mask_obj_id, Color new_color)
        {
            // Throws if the mask's spawn coroutine hasn't run yet or it was already deleted.
            var mask = id_to_spawned_object_[mask_obj_id];
            var mask_controll = mask.GetComponent<TouchableMask>();
            mask_controll.mask_color = new_color;
            yield break;
        }

        /// <summary>
        /// Args: bundle path, bundle name, then one or more texture names. Each texture is
        /// requested separately from the texture load manager.
        /// </summary>
        int LoadTexture(ILuaState lua)
        {
            string bundle_path = lua.L_CheckString(1);
            string bundle_name = lua.L_CheckString(2);
            var tex_names = LuaUtility.ParamsToStringList(lua, 3);
            add_coroutine_(k_func_load_texture, ()=> LoadTextureCoroutine(bundle_path, bundle_name, tex_names));
            return PUSH_INTEGER;
        }
        IEnumerator LoadTextureCoroutine(string bundle_path, string bundle_name, List<string> tex_names)
        {
            var manager = GameSystem.instance.texture_load_manager;
            var reqs = new List<TextureRequest>(tex_names.Count);
            int cnt = 0;
            foreach(var tex_name in tex_names)
            {
                var req = new TextureRequest(bundle_path, bundle_name, tex_name, true, false);
                // Each loaded callback bumps the captured counter; the coroutine finishes only
                // once every request has reported back, so a request that never calls back keeps
                // it waiting forever, and an empty name list finishes at once.
                req.on_loaded = (r, t) => {cnt++;};
                reqs.Add(req);
                manager.RequestTexture(req);
            }
            while(cnt < tex_names.Count)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Args: anchor, x, y, header text, bundle name, texture name. Returns the reserved id.
        /// </summary>
        int CreateTexture(ILuaState lua)
        {
            var spawn_request = CreateSpawnRequest("GuidanceTexture", lua);
            string header_text = lua.L_CheckString(4);
            string bundle_name = lua.L_CheckString(5);
            string tex_name = lua.L_CheckString(6);
            add_coroutine_(k_func_create_message, () => CreateTextureCoroutine(spawn_request, header_text, bundle_name, tex_name));

            lua.PushInteger(spawn_request.reserved_id);
            return PUSH_INTEGER;
        }
        IEnumerator CreateTextureCoroutine(SpawnRequestData spawn_request, string header, string bundle_name, string tex_name)
        {
            var tex = SendSpawnRequest(spawn_request);
            var ctrl = tex.GetComponent<TutorialGuidanceTextureControll>();
            ctrl.Initialize(header, bundle_name, tex_name);
            // Scale is forced to zero after Initialize and the object stays that way until loading
            // finishes; the TutorialUIAnimator's Show is then left to bring it in, and the
            // coroutine ends when that animation stops.
            ctrl.transform.localScale = Vector3.zero;
            while(!ctrl.is_loaded)
            {
                yield return null;
            }
            var animator = ctrl.GetComponent<TutorialUIAnimator>();
            animator.Show();
            while(animator.isAnimating)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Args: anchor, x, y, then one or more message strings. Passes guide id 0 because plain
        /// message boxes have no teacher texture.
        /// </summary>
        int CreateMessage(ILuaState lua)
        {
            var spawn_request = CreateSpawnRequest("MessageBox", lua);
            List<string> messages = GetMessage(lua, 4);

            add_coroutine_(k_func_create_message, ()=> CreateMessageCoroutine(spawn_request, 0, messages));

            lua.PushInteger(spawn_request.reserved_id);
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Collects every string arg from start_index on and wraps each one with
        /// Utility.BBCode_ColoredText using the fixed color string.
        /// </summary>
        List<string> GetMessage(ILuaState lua, int start_index)
        {
            return LuaUtility.ParamsToStringList(lua, start_index).Select(msg => Utility.BBCode_ColoredText(msg, "000000ff")).ToList();
        }
        /// <summary>
        /// Used by both plain and teacher message boxes; only the teacher variant gets SetTexture
        /// with the guide id. Finishes when the box's show animation stops.
        /// </summary>
        IEnumerator CreateMessageCoroutine(SpawnRequestData spawn_request, int guide_id, List<string> messages)
        {
            var msg_box = SendSpawnRequest(spawn_request);
            var box_compo = msg_box.GetComponent<UpdatableMessageBox>();
            box_compo.Initialize(messages);
            if(box_compo is UpdatableMessageBoxTeacher)
            {
                (box_compo as UpdatableMessageBoxTeacher).SetTexture(guide_id);
            }
            box_compo.Show();
            while(box_compo.isAnimating)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Arg 1 is a message box id from CreateMessage or MessageTeacher; the box advances when
        /// the coroutine runs.
        /// </summary>
        int UpdateMessage(ILuaState lua)
        {
            int object_id = lua.L_CheckInteger(1);
            add_coroutine_(k_func_update_message, ()=> UpdateMessageCoroutine(object_id));
            return PUSH_INTEGER;
        }
        IEnumerator UpdateMessageCoroutine(int msg_box_id)
        {
            var msg = id_to_spawned_object_[msg_box_id];
            var msg_box = msg.GetComponent<UpdatableMessageBox>();

            // A plain box advances and finishes immediately. A teacher box also waits until it
            // stops updating, and an object without an UpdatableMessageBox matches neither branch,
            // so nothing happens.
            if(msg_box is UpdatableMessageBox && !(msg_box is UpdatableMessageBoxTeacher))
            {
                msg_box.MoveNext();
                yield break;
            }
            if(msg_box is UpdatableMessageBoxTeacher)
            {
                msg_box.MoveNext();
                var casted_box = msg_box as UpdatableMessageBoxTeacher;
                while(casted_box.isUpdating)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Args: anchor, x, y, teacher guide id, then messages from arg 5. Returns the reserved id.
        /// </summary>
        int CreateMessageTeacher(ILuaState lua)
        {
            var spawn_request = CreateSpawnRequest("MessageBoxWithTeacher", lua);
            int guide_id = lua.L_CheckInteger(4);
            List<string> message = GetMessage(lua, 5);

            add_coroutine_(k_func_create_message_t_, ()=> CreateMessageCoroutine(spawn_request, guide_id, message));

            lua.PushInteger(spawn_request.reserved_id);
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Args: anchor, x, y, flip flag (nil or false means no flip). Spawned unrotated under the
        /// prefab named like the Lua function.
        /// </summary>
        private int CreateTeacher(UniLua.ILuaState lua)
        {
            var spawn_request = CreateSpawnRequest(k_func_create_teacher, lua);
            var flip = lua.ToBoolean(4);

            add_coroutine_(k_func_create_teacher, ()=> CreateSpriteGuideCoroutine(spawn_request, 0, flip));

            lua.PushInteger(spawn_request.reserved_id);
            return PUSH_INTEGER;
        }

        /// <summary>
        /// Args: anchor, x, y; spawned unrotated and unflipped. Returns the reserved id.
        /// </summary>
        int CreateAttribute(ILuaState lua)
        {
            var spawn_request = CreateSpawnRequest("AttributeExplanation", lua);
            add_coroutine_(k_func_create_attribute, ()=> CreateSpriteGuideCoroutine(spawn_request, 0, false));

            lua.PushInteger(spawn_request.reserved_id);
            return PUSH_INTEGER;
        }

        /// <summary>
        /// Args: guide id, travel distance, play speed, optional reverse speed (default 3) and
        /// optional reciprocate flag (default false).
        /// </summary>
        int DirectionalMove(ILuaState lua)
        {
            int id = lua.L_CheckInteger(1);
            var movement_value = (float)lua.L_CheckNumber(2);
            var play_speed = (float)lua.L_CheckNumber(3);
            float reverse_speed = !lua.IsNoneOrNil(4)? (float)lua.L_CheckNumber(4) : 3;
            var reciprocate = !lua.IsNoneOrNil(5)? lua.ToBoolean(5) : false;

            add_coroutine_(k_func_directional_move, ()=> DirectionalMoveCoroutine(id, movement_value, play_speed, reverse_speed, reciprocate));
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Adds a fresh Y-axis DirectionalMoveAnimation from 0 to movement_value with an
        /// ease-in-out curve and starts it. The component is tracked so Delete can destroy it
        /// before the guide goes away.
        /// </summary>
        IEnumerator DirectionalMoveCoroutine(int guide_id, float movement_value, float play_speed, float reverse_speed, bool reciprocate)
        {
            var target = id_to_spawned_object_[guide_id];
            var anim = target.gameObject.AddComponent<DirectionalMoveAnimation>();
            anim.playSpeed = play_speed;
            anim.reverseSpeed = reverse_speed;
            anim.reciprocal = reciprocate;
            anim.start = 0;
            anim.end = movement_value;
            anim.axis = Axises.Y;
            if(!temp_animations.ContainsKey(guide_id))
            {
                temp_animations.Add(guide_id, new List<MonoBehaviour>());
            }
            temp_animations[guide_id].Add(anim);
            anim.curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            anim.play();
            yield return null;
        }

        /// <summary>
        /// Args: one or more guide ids. All of them are removed in one coroutine.
        /// </summary>
        int Delete(ILuaState lua)
        {
            var delete_ids = LuaUtility.ParamsToIntList(lua, 1);
            add_coroutine_(k_func_delete, ()=> Delete(delete_ids));
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Runs in two passes: first every tracked move animation for the ids is destroyed, then
        /// each guide is removed. Animatable guides hide in parallel coroutines started on the
        /// tutorial system; the rest are released and despawned at once. Every id must still be in
        /// id_to_spawned_object_, or the lookup throws.
        /// </summary>
        IEnumerator Delete(List<int> guide_ids)
        {
            foreach(var guide_id in guide_ids)
            {
                if(temp_animations.ContainsKey(guide_id))
                {
                    foreach(var added_anim in temp_animations[guide_id])
                    {
                        MonoBehaviour.Destroy(added_anim);
                    }
                    temp_animations[guide_id].Clear();
                    temp_animations.Remove(guide_id);
                }
            }

            // Starting all hide coroutines before waiting on any lets them run together, so the
            // total wait is about the longest hide rather than their sum.
            var animate_deleting_coroutines = new List<Coroutine>();
            foreach(var guide_id in guide_ids)
            {
                var del_instance = id_to_spawned_object_[guide_id];
                var animatableGuideComponent = del_instance.GetComponent<IAnimatableGuideUI>();
                if(animatableGuideComponent != null)
                {
                    int delayed_delete_id = guide_id;
                    var coroutine = tutorial_system.StartCoroutine(AnimateDelete(delayed_delete_id, animatableGuideComponent));
                    animate_deleting_coroutines.Add(coroutine);
                }
                else
                {
                    var tex_guide = del_instance.GetComponent<AssetBundleSprite>();
                    if(tex_guide != null)
                    {
                        tex_guide.ReleaseTexture();
                    }
                    // Non-animated guides are despawned and unregistered immediately; an
                    // AssetBundleSprite on them releases its texture first.
                    tutorial_system.DespawnRequest(del_instance);
                    id_to_spawned_object_.Remove(guide_id);
                }
            }
            // Yielding a Coroutine handle waits until that coroutine has finished.
            foreach(var running_coroutine in animate_deleting_coroutines)
            {
                yield return running_coroutine;
            }
            yield break;
        }
        /// <summary>
        /// Plays the hide animation, then releases any AssetBundleSprite texture, despawns and
        /// unregisters the id. The id stays registered until the animation ends.
        /// </summary>
        IEnumerator AnimateDelete(int guide_id, IAnimatableGuideUI delete_ui)
        {
            delete_ui.Hide();
            while(delete_ui.isAnimating)
            {
                yield return null;
            }

            var tex_guide = delete_ui.transform.GetComponent<AssetBundleSprite>();
            if(tex_guide != null)
            {
                tex_guide.ReleaseTexture();
            }

            tutorial_system.DespawnRequest(delete_ui.transform);
            id_to_spawned_object_.Remove(guide_id);
        }

        /// <summary>
        /// Arg 1 is a GameObject.Find name or path. The object name is appended to the coroutine
        /// key, so highlights of different objects get different keys.
        /// </summary>
        int Highlight(ILuaState lua)
        {
            string target_object_name = lua.L_CheckString(1);
            add_coroutine_(k_func_highlight + target_object_name, ()=> HighlightCoroutine(target_object_name));
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Lifts the target above other UI by raising NGUI panel depths and moving descendants to
        /// the UIMain layer, recording each change in a TempHighlightSetting so DelightCoroutine
        /// can undo it.
        /// </summary>
        IEnumerator HighlightCoroutine(string object_name)
        {
            var hilight_setting = new TempHighlightSetting();

            var target = GameObject.Find(object_name);
            // Polls every frame until the object exists, so a name that never appears keeps this
            // coroutine alive forever.
            while(target == null)
            {
                yield return null;
                target = GameObject.Find(object_name);
            }

            var root_panel = target.GetComponent<UIPanel>();
            // Without its own panel, the target gets one added at depth raised by 2001 and is
            // marked for removal on Delight. Child widgets are told their parent changed so they
            // re-bind to the new panel.
            if(root_panel == null)
            {
                var added_panel = target.AddComponent<UIPanel>();
                added_panel.depth += 2001;

                hilight_setting.panel_setting_list.Add(new TempHighlightSetting.PanelSetting
                {
                    target_panel = added_panel,
                    destroy_after_lighting = true,
                    parent_panel_changed = true
                });
                foreach(var widgets in target.GetComponentsInChildren<UIWidget>())
                {
                    widgets.ParentHasChanged();
                }
            }
            else
            {
                // An existing panel is raised by 2000 and lowered by the same amount on Delight.
                root_panel.depth += 2000;
                hilight_setting.panel_setting_list.Add(new TempHighlightSetting.PanelSetting
                {
                    target_panel = root_panel,
                    destroy_after_lighting = false,
                });
            }
            // GetComponentsInChildren includes each child itself, so panels on direct children and
            // deeper are all raised by 2000.
            foreach(Transform child in target.transform)
            {
                foreach(var nested_panel in child.GetComponentsInChildren<UIPanel>())
                {
                    var panel = nested_panel;
                    panel.depth += 2000;
                    hilight_setting.panel_setting_list.Add(new TempHighlightSetting.PanelSetting
                    {
                        target_panel = panel,
                        destroy_after_lighting = false,
                    });
                }
            }

            // Declared before assignment so the lambda can call itself. The recursion visits
            // children before moving each one to UIMain, recording its original layer.
            Action<GameObject> search_different_layer_objects = null;
            search_different_layer_objects = new Action<GameObject>((go) =>
            {
                const string k_ui_main_layer_name = "UIMain";
                int ui_main_layer = LayerMask.NameToLayer(k_ui_main_layer_name);
                foreach(Transform child in go.transform)
                {
                    var child_go = child.gameObject;
                    search_different_layer_objects(child_go);
                    if(child_go.layer != ui_main_layer)
                    {
                        hilight_setting.layer_changed_objects.Add(child_go, child_go.layer);
                        child_go.layer = ui_main_layer;
                    }
                }
            });

            // Starts from the target's children, so the target's own layer is left unchanged.
            search_different_layer_objects(target);

            // Dictionary.Add throws if the same name is highlighted again before a Delight removes
            // the first record.
            instance_to_highlight_data_.Add(object_name, hilight_setting);
            yield return null;
        }

        /// <summary>
        /// Arg 1 must match the string passed to an earlier Highlight exactly; the name is appended
        /// to the coroutine key as in Highlight.
        /// </summary>
        int Delight(ILuaState lua)
        {
            string target_object_name = lua.L_CheckString(1);
            add_coroutine_(k_func_delight + target_object_name, ()=> DelightCoroutine(target_object_name));
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Undoes one HighlightCoroutine: added panels are destroyed, existing ones lowered by
        /// 2000, widgets re-notified where a panel was added, and layers restored from the record.
        /// Throws KeyNotFoundException if no highlight is recorded for the name.
        /// </summary>
        IEnumerator DelightCoroutine(string object_name)
        {
            var target_highlight_settings = instance_to_highlight_data_[object_name];
            foreach(var setting in target_highlight_settings.panel_setting_list)
            {
                GameObject panel_attached_object = null;
                if(setting.destroy_after_lighting)
                {
                    panel_attached_object = setting.target_panel.gameObject;
                    MonoBehaviour.Destroy(setting.target_panel);
                }
                else
                {
                    setting.target_panel.depth -= 2000;
                }

                // parent_panel_changed is only set together with destroy_after_lighting, so
                // panel_attached_object has been set whenever this branch runs.
                if(setting.parent_panel_changed)
                {
                    foreach(var widget in panel_attached_object.GetComponentsInChildren<UIWidget>())
                    {
                        widget.ParentHasChanged();
                    }
                }
            }

            foreach(var layer_changed_obj in target_highlight_settings.layer_changed_objects)
            {
                layer_changed_obj.Key.layer = layer_changed_obj.Value;
            }
            instance_to_highlight_data_.Remove(object_name);
            yield return null;
        }



        /// <summary>
        /// Args: button name or path, and the activity flag (nil or false disables). Lookup and
        /// waiting happen in SetButtonActiveCoroutine.
        /// </summary>
        int SetButtonActive(ILuaState lua)
        {
            string button_name = lua.L_CheckString(1);
            bool activity = lua.ToBoolean(2);
            add_coroutine_(k_func_button_active, ()=> SetButtonActiveCoroutine(button_name, activity));
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Toggles the BoxCollider on a GameObject.Find target; unlike SetButtonActive it neither
        /// waits for the object nor fails when it or the collider is missing.
        /// </summary>
        int SetColliderActive(ILuaState lua)
        {
            string object_name = lua.L_CheckString(1);
            bool activity = lua.ToBoolean(2);
            add_coroutine_(k_func_collider_active, ()=> ButtonActivity(object_name, activity));
            return PUSH_INTEGER;
        }
        IEnumerator ButtonActivity(string object_name, bool next_activity)
        {
            var target = GameObject.Find(object_name);
            if(target != null)
            {
                var col = target.GetComponent<BoxCollider>();
                if(col != null)
                {
                    col.enabled = next_activity;
                }
            }
            yield break;
        }

        /// <summary>
        /// Args: object name and new depth; the coroutine does nothing if the object or its Camera
        /// is missing.
        /// </summary>
        int SetCameraDepth(ILuaState lua)
        {
            string obj_name = lua.L_CheckString(1);
            double depth = lua.L_CheckNumber(2);
            add_coroutine_(k_func_mod_camera_depth, ()=> SetCameraDepthCoroutine(obj_name, depth));
            return PUSH_INTEGER;
        }
        IEnumerator SetCameraDepthCoroutine(string object_name, double next_depth)
        {
            var target = GameObject.Find(object_name);
            if(target != null)
            {
                var cam = target.GetComponent<Camera>();
                if(cam != null)
                {
                    cam.depth = (float)next_depth;
                }
            }
            yield break;
        }

        /// <summary>
        /// Arg 1 is the GameObject.Find path of a camera to duplicate.
        /// </summary>
        int CopyCamera(ILuaState lua)
        {
            string path = lua.L_CheckString(1);
            add_coroutine_(k_func_copy_camera, ()=> CopyCameraCoroutine(path));
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Makes a child GameObject named CopiedCamera. Because SetParent keeps local values, it
        /// sits exactly on the original. It then copies the original Camera's settings onto a new
        /// Camera.
        /// </summary>
        IEnumerator CopyCameraCoroutine(string object_path)
        {
            var original = GameObject.Find(object_path);
            var original_trans = original.transform;
            var copied = new GameObject();
            var copied_trans = copied.transform;
            copied.name = "CopiedCamera";
            copied_trans.SetParent(original_trans, false);

            var origin_cam = original.GetComponent<Camera>();
            var cam = copied.AddComponent<Camera>();

            // DeclaredOnly restricts the copy to properties declared on Camera itself, so
            // inherited Behaviour properties such as enabled are not copied. Only properties that
            // are both readable and writable are set.
            var cam_type = typeof(Camera);
            const System.Reflection.BindingFlags k_flags =
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly |
                System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.SetProperty;

            foreach(var prop_info in cam_type.GetProperties(k_flags))
            {
                // A property that throws on read or write is logged and skipped, so one bad
                // property doesn't stop the copy.
                try
                {
                    if(prop_info.CanWrite && prop_info.CanRead)
                    {
                        prop_info.SetValue(cam, prop_info.GetValue(origin_cam, null), null);
                    }
                }
                catch(Exception e)
                {
                    Debug.LogWarning(e.GetType().Name + e.Message);
                }
            }
            // Set after the loop because clearFlags is among the copied properties. Depth-only
            // clearing makes the copy draw over what earlier cameras rendered.
            cam.clearFlags = CameraClearFlags.Depth;
            yield break;
        }

        int ModifyCameraTargetLayer(ILuaState lua)
        {
            string path = lua.L_CheckString(1);
            string target_layer = lua.L_CheckString(2);
            add_coroutine_(k_func_mod_camera_target, ()=> ModifyCameraTargetLayerCoroutine(path, target_layer));
            return PUSH_INTEGER;
        }
        IEnumerator ModifyCameraTargetLayerCoroutine(string object_path, string target_layer)
        {
            var target_go = GameObject.Find(object_path);
            // Limits the camera to the single named layer: layer 5 gives mask 1 << 5 = 32. An
            // unknown name yields -1, and since C# masks shift counts to five bits, 1 << -1
            // selects only layer 31.
            target_go.GetComponent<Camera>().cullingMask = 1 << LayerMask.NameToLayer(target_layer);
            yield break;
        }






        /// <summary>
        /// Names starting with "/" are treated as absolute scene paths via GameObject.Find; other
        /// names go through the button manager. Both branches poll every frame until a button
        /// appears, so a button that never exists keeps this coroutine waiting.
        /// </summary>
        IEnumerator SetButtonActiveCoroutine(string name, bool activity)
        {
            Common.UI.Button target_button = null;
            if(name.StartsWith("/"))
            {
                while(target_button == null)
                {
                    var go = GameObject.Find(name);
                    if(go != null)
                    {
                        target_button = go.GetComponent<Common.UI.Button>();
                    }

                    if(target_button == null)
                    {
                        yield return null;
                    }
                }
            }
            else
            {
                target_button = GetButtonFromManager(name);
                while(target_button == null)
                {
                    yield return null;
                    target_button = GetButtonFromManager(name);
                }
            }

            // Only ButtonObj buttons have function_state; any button also gets its BoxCollider
            // toggled if it has one.
            if(target_button is Common.UI.ButtonObj)
            {
                (target_button as Common.UI.ButtonObj).function_state = activity;
            }
            var col = target_button.GetComponent<BoxCollider>();
            if(col != null)
            {
                col.enabled = activity;
            }
        }

        /// <summary>
        /// Parses the state name when Lua calls, so a misspelled name throws from Enum.Parse at
        /// once rather than inside the coroutine; the match is case-sensitive.
        /// </summary>
        int SetButtonState(ILuaState lua)
        {
            string next_state_name = lua.L_CheckString(1);
            var parsed_state = (ButtonState)Enum.Parse(typeof(ButtonState), next_state_name);
            add_coroutine_(k_func_button_state, () => SetButtonState(parsed_state));
            return PUSH_INTEGER;
        }
        IEnumerator SetButtonState(ButtonState next_state)
        {
            GameSystem.instance.button_system.state = next_state;
            yield break;
        }


        /// <summary>
        /// Without a "/", the manager resolves the name directly. With one, buttons are filtered by
        /// the last path segment and, only when several share that name, narrowed by their parent
        /// chain. A single name match is returned without checking its parents.
        /// </summary>
        Common.UI.Button GetButtonFromManager(string button_name)
        {
            var button_manager = GameSystem.instance.button_manager;
            if(button_name.Contains("/") == false)
            {
                return button_manager.GetButton(button_name);
            }

            string pure_button_name = button_name.Split('/').Last();
            var candidates = button_manager.button_list.Where(button => button.gameObject.name == pure_button_name).ToList();

            // E.g. "Menu/OK" with one button named OK returns it whatever its parents; with two,
            // the first whose parent is named Menu wins, or null if none matches.
            switch (candidates.Count())
            {
                case 0:
                return null;

                case 1:
                return candidates[0];

                default:
                {
                    var matches = candidates.Where(button => IsHierarchyMatch(button.transform, button_name));
                    if(matches.Any())
                    {
                        return matches.First();
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Compares the path segments before the last one, from nearest to farthest, against the
        /// target's ancestors. Only that suffix of the hierarchy must match, so ancestors above the
        /// first segment are ignored.
        /// </summary>
        bool IsHierarchyMatch(Transform target, string hierarchy)
        {
            // E.g. "Root/Menu/OK" yields Menu then Root: the parent must be Menu and the
            // grandparent Root.
            var converted_hierarchy = hierarchy.Split('/').Reverse().Skip(1);
            var hier_transform = target.transform;
            foreach(var h in converted_hierarchy)
            {
                if(hier_transform.parent.name == h)
                {
                    hier_transform = hier_transform.parent;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Args: id and order, forwarded unchanged to the tutorial system's own RunContinuous
        /// coroutine.
        /// </summary>
        int RunContinuous(ILuaState lua)
        {
            int id = lua.L_CheckInteger(1);
            int order = lua.L_CheckInteger(2);
            add_coroutine_(k_func_continuous, ()=> tutorial_system.RunContinuous(id, order));
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Args: scroll object name, x and y of the target vector, spring strength.
        /// </summary>
        int Scroll(ILuaState lua)
        {
            string target_scroll_name = lua.L_CheckString(1);
            var move_value = new Vector3((float)lua.L_CheckNumber(2), (float)lua.L_CheckNumber(3), 0f);
            float strength = (float)lua.L_CheckNumber(4);
            add_coroutine_(k_func_scroll, ()=> ScrollCoroutine(target_scroll_name, move_value, strength));
            return PUSH_INTEGER;
        }
        /// <summary>
        /// Waits for the object to exist, starts NGUI's SpringPanel with the vector as its target,
        /// then keeps the coroutine running while that spring component stays enabled.
        /// </summary>
        IEnumerator ScrollCoroutine(string target_scroll_name, Vector3 movement, float strength)
        {
            var target_go = GameObject.Find(target_scroll_name);
            while(target_go == null)
            {
                yield return null;
                target_go = GameObject.Find(target_scroll_name);
            }
            var mover = SpringPanel.Begin(target_go, movement, strength);
            while(mover.enabled == true)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Arg 1 is the voice name given to the sound controller when the coroutine runs.
        /// </summary>
        int PlayVoice(ILuaState lua)
        {
            string voice_name = lua.L_CheckString(1);
            add_coroutine_(k_func_voice, ()=> VoiceCoroutine(voice_name));
            return PUSH_INTEGER;
        }
        IEnumerator VoiceCoroutine(string voice_name)
        {
            GameSystem.instance.sound_ctrl.PlayVoice(voice_name, false);
            yield break;
        }

        /// <summary>
        /// Args: anchor, x, y, bundle name, then message strings from arg 5.
        /// </summary>
        int ShowGuidance(ILuaState lua)
        {
            var spawn_request = CreateSpawnRequest("GuidancePopup", lua);
            string bundle_name = lua.L_CheckString(4);
            var messages = GetMessage(lua, 5);

            add_coroutine_(k_func_Guidance, ()=> ShowGuidanceCoroutine(spawn_request, bundle_name, messages));

            return PUSH_INTEGER;
        }
        /// <summary>
        /// Initializes the popup, waits for initialization, opens it, and doesn't finish until
        /// is_open turns false.
        /// </summary>
        IEnumerator ShowGuidanceCoroutine(SpawnRequestData spawn_request, string bundle, List<string> message)
        {
            var guidance_pop = SendSpawnRequest(spawn_request).GetComponent<GuidancePopup>();
            guidance_pop.Initialize(bundle, message);
            while(!guidance_pop.is_initialized)
            {
                yield return null;
            }

            guidance_pop.Open();
            while(guidance_pop.is_open)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Args: object path, component type name, enabled flag; the component is found by name and
        /// treated as a Behaviour.
        /// </summary>
        int SetMonobehaviourEnabled(ILuaState lua)
        {
            string path = lua.L_CheckString(1);
            string compo_name = lua.L_CheckString(2);
            var stat = lua.ToBoolean(3);
            add_coroutine_(k_func_monobehaviour_enabled, ()=> SetMonobehaviourEnabled(path, compo_name, stat));
            return PUSH_INTEGER;
        }
        IEnumerator SetMonobehaviourEnabled(string path, string component_name, bool status)
        {
            var go = GameObject.Find(path);
            (go.GetComponent(component_name) as Behaviour).enabled = status;
            yield break;
        }

        /// <summary>
        /// Resolved from the GameSystem singleton on every access rather than cached.
        /// </summary>
        TutorialSystem tutorial_system { get { return GameSystem.instance.tutorial_system;}}
    }
}
