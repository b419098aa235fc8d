/*
 * Decides which scene to enter when the game changes scenes during guidance or the newbie
 * tutorial, and hands the chosen name to a callback. GuidanceTransition loads guidance data on
 * first use, starts every unfinished guidance script for the requested scene, then passes that
 * name through. NewbieTutorialTransition keeps the callback and requested name in fields for later
 * asynchronous steps and loads newbie data and voice bundles once. It then loops through
 * TransitByFlag: each flag either hands a scene to the callback or advances the flag with
 * FlagMoveNext, which calls TransitByFlag again. Server requests decide whether an ADV or battle
 * step is already cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using tm.Extensions;

using static AssetsDataLoad;
using static GameDefine;
using static SceneCtrl;
using WebClient;
using WebClient.Struct;
using static Seven;

namespace Tutorial
{
    public class GuidanceTransition
        : ITutorialTransitter
    {
        #region -* IMPLEMENTS *-
        public void Transit( string scene_name, Action<string> on_transit )
        {
            // Any existing tag is destroyed before guidance runs, both on the first call and on
            // the call repeated after loading.
            if( !this.tutorial_system.NoTag )
            {
                this.tutorial_system.DestroyTag();
            }

            if( !this.tutorial_system.is_guidance_loaded )
            {
                // LoadDEBUG calls Transit again after InitializeGuidanceFlag, so the second pass
                // takes the else branch once is_guidance_loaded is true.
                this.StartCoroutine( this.LoadDEBUG( scene_name, on_transit ) );
            }
            else
            {
                this.ExecuteDEBUG( scene_name, on_transit );
            }
        }
        #endregion


        #region -* ROUTINES *-
        #region -*DEBUG*-
        private IEnumerator LoadDEBUG( string scene_name, Action<string> on_transit )
        {
            yield return this.StartCoroutine( this.tutorial_system.InitializeGuidanceFlag() );

            this.Transit( scene_name, on_transit );
        }

        private void ExecuteDEBUG( string scene_name, Action<string> on_transit )
        {
            var user_param = GameSystem.instance.data_system.user_param;
            // Keeps only the entries for the requested scene that are not done; when none remain,
            // the scene is still passed on unchanged.
            var suitable_list = user_param.guidance_data_list
                                          .Where( data => data.target_scene == scene_name )
                                          .Where( data => data.is_done == false )
                                          .ToList();

            if( suitable_list.Any() )
            {
                foreach( var data in suitable_list )
                {
                    // Every match is started, not only the first.
                    this.tutorial_system.RunGuidance( data );
                }
            }

            on_transit( scene_name );
        }
        #endregion
        #endregion


        #region -* MEMBERS *-
        private TutorialSystem tutorial_system
        {
            get
            {
                return GameSystem.instance.tutorial_system;
            }
        }

        private Coroutine StartCoroutine( IEnumerator routine )
        {
            return this.tutorial_system.StartCoroutine( routine );
        }
        #endregion
    }

    /// <summary>
    /// 新チュートリアル_遷移システム
    /// </summary>
    public class NewbieTutorialTransition
        : ITutorialTransitter
    {
        #region -* MEMBERS *-
        /// <summary>
        /// Both fields are set on each Transit call and read by every later coroutine step. A
        /// second Transit before the first finishes therefore changes the callback and target that
        /// the pending steps use.
        /// </summary>
        private Action<string> on_transit_;
        private string forced_scene_name_;

        private TutorialSystem tutorial_system
        {
            get
            {
                return GameSystem.instance.tutorial_system;
            }
        }
        private UserParam user_param
        {
            get
            {
                return GameSystem.instance.data_system.user_param;
            }
        }

        private Coroutine StartCoroutine( IEnumerator routine )
        {
            return this.tutorial_system.StartCoroutine( routine );
        }
        #endregion




        #region -* IMPLEMENTS *-
        public void Transit( string in_name, Action<string> on_enable_to_transit )
        {
            on_transit_ = on_enable_to_transit;
            forced_scene_name_ = in_name;

            Transition( in_name );
        }
        #endregion




        #region -* ROUTINES *-
        private void Transition( string in_name )
        {
            //このシーンはチュートリアルではない
            if( !this.tutorial_system.is_newbie_tutorial )
            {
                // Outside the newbie tutorial, the requested scene goes straight to the callback,
                // synchronously.
                on_transit_( this.forced_scene_name_ );
                return;
            }

            this.TUTORIAL_BEHAVIOUR_RELEASE();
        }


        #region -*PHASE BEHAVIOUR*-
        /// <summary>
        /// [リリース時処理] -- スキップ不可という前提で、常に読み込むfunction
        /// </summary>
        private void TUTORIAL_BEHAVIOUR_RELEASE()
        {
            //データ未初期化?
            if( this.tutorial_system.newbie_data == null )
            {
                // InitializeTutorialData runs TransitByFlag itself once loading ends, so returning
                // here keeps TransitByFlag from running twice.
                this.StartCoroutine( this.InitializeTutorialData() );
                return;
            }

            this.TransitByFlag();
        }

        /// <summary>
        /// [リリース時処理]-- ボタンがある場合の処理をまとめた、trasitや他の処理に移るためのfunction
        /// </summary>
        private void TUTORIAL_BEHAVIOUR_SKIP_BUTTON()
        {
            //スキップリクエスト?
            if( this.tutorial_system.SkipRequested
            &&  this.tutorial_system.newbie_tutorial_flag == TUTORIAL_FLAG.TUTORIAL_FLAG_START
            )
            {
                // A skip request is honoured only while the flag is still TUTORIAL_FLAG_START; at
                // any later flag the request is ignored and normal routing continues.
                this.tutorial_system.StartCoroutine( this.SkipTutorial() );
                return;
            }

            //データ未初期化?
            if( this.tutorial_system.newbie_data == null )
            {
                this.StartCoroutine( this.InitializeTutorialData() );
                return;
            }

            this.TransitByFlag();
        }

        /// <summary>
        /// [リリース時処理]-- HOME画面でボタンが押されていない時に発行する処理
        /// </summary>
        private void TUTORIAL_BEHAVIOUR_NO_BUTTON_FORCE_SKIP()
        {
            // Skips unconditionally, without checking SkipRequested or the current flag.
            this.tutorial_system.StartCoroutine( this.SkipTutorial() );
        }
        #endregion


        #region -*UTILITY*-
        private void TransitByFlag()
        {
            // Left at Tutorial, the button state would carry into the next scene, so it is reset
            // to All and a warning is logged.
            if( GameSystem.instance.button_system.state == ButtonState.Tutorial )
            {
                GameSystem.instance.button_system.state = ButtonState.All;
                UnityEngine.Debug.LogWarning( "SCRIPT NOT ENDED NORMALLY" );
            }

            var scene_ctrl = GameSystem.instance.scene_ctrl;
            var cur_scene = scene_ctrl.current_scene;
            // While the current scene is Quest, the flag switch below is bypassed and the
            // requested scene is used. When ReturnTypeNumber gives 0 for the current mission id,
            // is_result is cleared first.
            switch( cur_scene.name_ )
            {
                case "Quest":
                    {
                        var quest_id = GameSystem.instance.data_system.quest_data_system.mission_id;
                        switch( ID_Kind.Mission.ReturnTypeNumber( quest_id ) )
                        {
                            case 0:
                                {
                                    GameSystem.instance.data_system.quest_data_system.is_result = false;
                                }
                                break;
                        }

                        this.on_transit_( this.forced_scene_name_ );
                    }
                    return;
            }

            //スキップ対応のため、dataは進めず値で判断する
            {
                switch( this.tutorial_system.newbie_tutorial_flag )
                {
                    // The three opening flags all jump to TUTORIAL_FLAG_ADV_01. FlagMoveNext then
                    // re-enters TransitByFlag, which reaches the ADV_01 case.
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_START:
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_ASK_PRELOAD_01:
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_PRELOAD_01:
                        {
                            //完了通知スキップ
                            this.StartCoroutine( this.FlagMoveNext( TUTORIAL_FLAG.TUTORIAL_FLAG_ADV_01 ) );
                        }
                        break;
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_ADV_01:
                        {
                            this.StartCoroutine( this.GoAdv( 131000101 ) );
                        }
                        break;
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_BATTLE_01:
                        {
                            this.StartCoroutine( this.GoBattle( 130000001, true ) );
                        }
                        break;
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_ADV_02:
                        {
                            this.StartCoroutine( this.GoAdv( 131000102 ) );
                        }
                        break;
                    // Both gacha flags share GoGacha, which plays their queued scripts one per
                    // visit.
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_COSTUME_GASHA:
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_WEAPON_GASHA:
                        {
                            this.StartCoroutine( this.GoGacha() );
                        }
                        break;
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_TEAM:
                        {
                            // PrepareParty is started but not awaited, and party_initialized is
                            // set at once. Later visits to this flag skip the setup, and the
                            // script below may start while the party request is still running.
                            if( !this.tutorial_system.party_initialized )
                            {
                                GameSystem.instance.data_system.quest_data_system.mission_id = 0;
                                this.StartCoroutine( this.PrepareParty() );
                                this.tutorial_system.party_initialized = true;
                            }

                            // Scripts are consumed front to back: the first is run, removed and
                            // its scene used, so each visit plays the next one. An empty list
                            // moves the flag to the next enum value. With no entry for the flag at
                            // all, neither branch runs and the callback is not called.
                            if( this.tutorial_system.newbie_data.ContainsKey( this.tutorial_system.newbie_tutorial_flag ) )
                            {
                                if( this.tutorial_system.newbie_data[ this.tutorial_system.newbie_tutorial_flag ].Any() )
                                {
                                    var data = this.tutorial_system.newbie_data[ this.tutorial_system.newbie_tutorial_flag ][ 0 ];
                                    this.tutorial_system.RunNewbie( data );
                                    this.tutorial_system.newbie_data[ this.tutorial_system.newbie_tutorial_flag ].RemoveAt( 0 );

                                    this.on_transit_( data.target_scene );
                                }
                                else
                                {
                                    // Adding 1 to the enum relies on the flags being declared in
                                    // step order; the next flag is simply the next numeric value.
                                    this.StartCoroutine( this.FlagMoveNext( ( TUTORIAL_FLAG )( this.tutorial_system.newbie_tutorial_flag + 1 ) ) );
                                }
                            }
                        }
                        break;
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_BATTLE_02:
                        {
                            this.StartCoroutine( this.GoBattle( 131000103, false ) );
                        }
                        break;
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_ADV_03:
                        {
                            this.StartCoroutine( this.GoAdv( 131000104 ) );
                        }
                        break;
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_ASK_PRELOAD_02:
                        {
                            //スキップ判定上必要
                            var last_scene = this.tutorial_system.scene_ctrl.current_scene;

                            // The first visit sends the player to the Tutorial scene; once that
                            // scene is current, the next pass moves the flag to TUTORIAL_FLAG_END.
                            if( last_scene.name_ == "Tutorial" )
                            {
                                //完了通知スキップ
                                this.StartCoroutine( this.FlagMoveNext( TUTORIAL_FLAG.TUTORIAL_FLAG_END ) );
                            }
                            else
                            {
                                this.on_transit_( "Tutorial" );
                            }
                        }
                        break;
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_PRELOAD_02:
                        {
                            bool cur_scene_is_loading = this.tutorial_system.scene_ctrl.current_scene.name_ == "Loading";

                            // Same two-pass pattern with Loading: tips are stopped before entering
                            // Loading, and when Loading is already current the flag jumps to
                            // TUTORIAL_FLAG_END.
                            if( cur_scene_is_loading )
                            {
                                //完了通知スキップ
                                this.StartCoroutine( this.FlagMoveNext( TUTORIAL_FLAG.TUTORIAL_FLAG_END ) );
                            }
                            else
                            {
                                GameSystem.instance.loading_tips_ctrl.stop();
                                this.on_transit_( "Loading" );
                            }
                        }
                        break;
                    case TUTORIAL_FLAG.TUTORIAL_FLAG_END:
                    // Any flag without its own case, as well as TUTORIAL_FLAG_END, sends the
                    // player Home.
                    default:
                        {
                            this.on_transit_( "Home" );
                        }
                        break;
                }
            }
        }

        #region -*PERFORM ACTION*-
        #region -*INTERNAL*-
        private IEnumerator GoAdv( int mission_id )
        {
            var opened_api = new getOpenedQuestAPI();
            opened_api.Request();

            // Polls once per frame until the request reports is_end.
            while( !opened_api.is_end )
            {
                yield return null;
            }

            var released_data = opened_api.mission_status.Find( mission => mission.released_id == mission_id );
            // The step counts as done only if the server lists the mission and its status is at
            // least CLEAR; a missing entry means it still has to be played.
            bool target_adv_is_ended = released_data != null
            && released_data.status >= ( int )WebClient.Struct.MissionStatus.Type.CLEAR;

            if( !target_adv_is_ended )
            {
                GameSystem.instance.data_system.quest_data_system.mission_id = mission_id;

                var quest_api = new questStartAPI();
                quest_api.Request( mission_id, 0, string.Empty, 7 );
                while( !quest_api.is_end )
                {
                    yield return null;
                }

                var tips = GameSystem.instance.loading_tips_ctrl;
                if( tips.is_play )
                {
                    tips.stop();
                }

                this.on_transit_( "Quest" );
            }
            else
            {
                // An already-cleared ADV advances the flag by one, and TransitByFlag decides again
                // without visiting Quest.
                this.StartCoroutine( this.FlagMoveNext( ( TUTORIAL_FLAG )( this.tutorial_system.newbie_tutorial_flag + 1 ) ) );
            }
        }

        private IEnumerator GoBattle( int mission_id, bool is_first_battle )
        {
            // The inventory request completes before user_param's costume and weapon lists are
            // indexed below.
            var inventory_api = new getAllInventoryAPI();
            inventory_api.Request();
            yield return inventory_api.WaitForEnd();

            var opened_api = new getOpenedQuestAPI();
            opened_api.Request();
            yield return opened_api.WaitForEnd();

            var released_data = opened_api.mission_status.Find( mission => mission.released_id == mission_id );
            bool target_mission_cleared = released_data.status >= ( int )WebClient.Struct.MissionStatus.Type.CLEAR;

            if( !target_mission_cleared )
            {
                // Only the first battle mission starts the current flag's first queued script
                // here, and it leaves that script in the list.
                if( mission_id == 130000001 )
                {
                    this.tutorial_system.RunNewbie( this.tutorial_system.newbie_data[ this.tutorial_system.newbie_tutorial_flag ][ 0 ] );
                }

                // Entry i pairs costume index costume_order[i] with weapon index weapon_order[i]
                // from the user's lists. The first battle uses three members, where costume 1
                // takes weapon 2 and costume 2 takes weapon 1; the second battle adds costume 3
                // with weapon 3.
                List<int> costume_order = is_first_battle
                                        ? new List<int>() { 0, 1, 2 }
                                        : new List<int>() { 0, 1, 2, 3 }
                                        ;
                List<int> weapon_order = is_first_battle
                                        ? new List<int>() { 0, 2, 1 }
                                        : new List<int>() { 0, 2, 1, 3 }
                                        ;
                // The server party is set first, and the local party list is then rebuilt to match
                // it, replacing any parties held before.
                yield return this.StartCoroutine( this.SetPartyRoutine( costume_order, weapon_order ) );
                var party_holder = GameSystem.instance.data_system.battle_data_system.party_data_list_;
                party_holder.Clear();

                var party = new PartyMemoriaIdList();
                party_holder.Add( party );

                for( var i = 0; i < costume_order.Count; ++i )
                {
                    long costume_instance_id = this.user_param.costume_list[ costume_order[ i ] ].instance_id;
                    long weapon_instance_id = this.user_param.weapon_list[ weapon_order[ i ] ].instance_id;

                    party.memoria_id_list_.Add( new PartyMemoriaId()
                    {
                        costume_ = costume_instance_id,
                        weapon_ = weapon_instance_id,
                    } );
                }

                // -1はNoneのため実質4
                if( party.memoria_id_list_.Count < 4 )
                {
                    // Only one slot is padded, so a three-member first battle ends at four
                    // entries; SetPartyRoutine pads the server copy with 0 instead of this Empty
                    // id.
                    party.memoria_id_list_.Add( new PartyMemoriaId()
                    {
                        costume_ = ( long )ID_Kind.CostumeInstance.Empty,
                        weapon_ = ( long )ID_Kind.CostumeInstance.Empty,
                    } );
                }

                // The summon list is reset to a single default SummonData.
                GameSystem.instance.data_system.battle_data_system.summon_list_.Clear();
                GameSystem.instance.data_system.battle_data_system.summon_list_.Add( new SummonData() );

                GameSystem.instance.data_system.quest_data_system.mission_id = mission_id;

                var quest_api = new questStartAPI();
                quest_api.Request( mission_id, 0, string.Empty, 1 );
                yield return quest_api.WaitForEnd();

                var tips = GameSystem.instance.loading_tips_ctrl;
                if( tips.is_play )
                {
                    tips.stop();
                }

                //1戦目の場合はクエスト->ADVと遷移するため
                this.tutorial_system.is_returning_from_tutorial_mission = is_first_battle;
                this.on_transit_( "Quest" );
            }
            else
            {
                //1戦目からデッキ戦への遷移が確認できたらこっち側
                if( this.tutorial_system.is_returning_from_tutorial_mission )
                {
                    // Trace for the first battle: an uncleared pass sets the returning flag and
                    // enters Quest. After clearing, the next pass finds the flag set, clears it
                    // and enters Tutorial. Only the pass after that advances past
                    // TUTORIAL_FLAG_BATTLE_01. The second battle never sets the flag, so clearing
                    // it advances at once.
                    this.tutorial_system.is_returning_from_tutorial_mission = false;
                    this.on_transit_( "Tutorial" );
                }
                else
                {
                    this.StartCoroutine( this.FlagMoveNext( ( TUTORIAL_FLAG )( this.tutorial_system.newbie_tutorial_flag + 1 ) ) );
                }
            }
        }

        private IEnumerator GoGacha()
        {

            //BUGパッチに伴うデータ調整
            if( GenericUtility.IsNullOrEmpty( this.user_param.item_list ) )
            {
                // When item_list is null or empty, the user data request completes before the
                // queued script runs.
                var user_api = new getUserDataAPI();
                user_api.Request();
                yield return user_api.WaitForEnd();
            }
            // Same consume-first-script pattern as the TUTORIAL_FLAG_TEAM case.
            if( this.tutorial_system.newbie_data.ContainsKey( this.tutorial_system.newbie_tutorial_flag ) )
            {
                if( this.tutorial_system.newbie_data[ this.tutorial_system.newbie_tutorial_flag ].Any() )
                {
                    var next_data = this.tutorial_system.newbie_data[ this.tutorial_system.newbie_tutorial_flag ][ 0 ];
                    this.tutorial_system.RunNewbie( next_data );
                    this.tutorial_system.newbie_data[ this.tutorial_system.newbie_tutorial_flag ].RemoveAt( 0 );

                    this.on_transit_( next_data.target_scene );
                }
                else
                {
                    this.StartCoroutine( this.FlagMoveNext( ( TUTORIAL_FLAG )( this.tutorial_system.newbie_tutorial_flag + 1 ) ) );
                }
            }
        }
        #endregion

        #region -SUPPORT-
        private CustomYieldInstruction Hit_SetPartyAPI( List<long> costume_instances, List<long> weapon_instances )
        {
            // Indexes 0 to 3 are read from both lists, so each needs at least four entries;
            // SetPartyRoutine ensures this only when it starts from at least three.
            var set_party_api = new setPartyAPI();
            set_party_api.Request( 1000,
                                    costume_instances[ 0 ], weapon_instances[ 0 ],
                                    costume_instances[ 1 ], weapon_instances[ 1 ],
                                    costume_instances[ 2 ], weapon_instances[ 2 ],
                                    costume_instances[ 3 ], weapon_instances[ 3 ],
                                    0, 0, string.Empty
                                  );

            return set_party_api.WaitForEnd();
        }

        //TUTORIAL_FLAG.TUTORIAL_FLAG_TEAM BEGIN直後に動作、
        private IEnumerator PrepareParty()
        {
            var inventory_api = new getAllInventoryAPI();
            inventory_api.Request();
            yield return inventory_api.WaitForEnd();

            //チュートリアルで必要な前段階処理
            var costume_order = new List<int>()
            {
                0,  //グリエ
				1,  //ミルディン
				2   //アミティエ
			};
            var weapon_order = new List<int>()
            {
                0,  //グリエ
				2,  //ミルディン
				1   //アミティエ
			};
            yield return this.StartCoroutine( this.SetPartyRoutine( costume_order, weapon_order ) );
        }

        private IEnumerator SetPartyRoutine( List<int> costume_order, List<int> weapon_order )
        {
            var use_costumes = costume_order.Select( idx => this.user_param.costume_list[ idx ].instance_id ).ToList();
            var use_weapons = weapon_order.Select( idx => this.user_param.weapon_list[ idx ].instance_id ).ToList();

            // A single 0 pair is appended, so three-entry orders become four and a list of four is
            // sent as is.
            if( use_costumes.Count < 4 )
            {
                use_costumes.Add( 0 );
                use_weapons.Add( 0 );
            }

            yield return this.Hit_SetPartyAPI( use_costumes, use_weapons );
        }

        private IEnumerator FlagMoveNext( TUTORIAL_FLAG next )
        {
            // Once the system has stored the new flag, this re-enters TransitByFlag, so flags keep
            // advancing until some case hands a scene to on_transit_.
            yield return this.StartCoroutine( this.tutorial_system.FlagMoveNext( next ) );

            this.TransitByFlag();
        }

        private IEnumerator InitializeTutorialData()
        {
            yield return this.StartCoroutine( this.tutorial_system.LoadNewbieData() );
            // The voice bundles load one after another, and flag-based routing starts only after
            // both.
            yield return this.StartCoroutine( this.LoadVoice( "voice/common/", "vo_common_1001" ) );
            yield return this.StartCoroutine( this.LoadVoice( "voice/common/", "vo_common_1003" ) );

            this.TransitByFlag();
        }

        private IEnumerator LoadVoice( string path, string bundle_name )
        {
            Debug.Log( StringExtensions.Bold( "Load Voice Started".Coloring( "purple" ) ) );

            var loaded = false;
            // The callback sets loaded, and the loop yields one frame at a time until it does.
            GameSystem.instance.sound_ctrl.SoundDataLoadList( path, bundle_name, () => loaded = true );
            while( !loaded )
            {
                yield return null;
            }
            Debug.Log( StringExtensions.Bold( "Load Voice Ended".Coloring( "purple" ) ) );
        }

        private IEnumerator SkipTutorial()
        {
            //チュートリアルスキップの通知
            var skip_api = new SkipTutorialAPI();
            skip_api.Request();

            yield return skip_api.WaitForEnd();

            // Login starts only after the skip request has finished and reuses the stored auth_id
            // and current app version; the requested scene is handed over only after login
            // completes.
            var relogin_api = new loginAPI();
            relogin_api.auth_id = GameSystem.instance.data_system.user_param.auth_id;
            relogin_api.app_version = GameSystem.instance.app_version;
            relogin_api.Request();

            yield return relogin_api.WaitForEnd();

            this.on_transit_( this.forced_scene_name_ );
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
