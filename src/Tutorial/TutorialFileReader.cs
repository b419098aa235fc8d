/*
 * Loads tutorial script text from the asset bundle tutorial_<kind>, or for debugging from .txt
 * files under a local data/tutorial/<kind> folder, and turns each file name, split on "__", into
 * metadata. The class is not a MonoBehaviour, so its coroutines run on TutorialSystem through the
 * private StartCoroutine. Bundle results come back through callbacks once LoadBundle has finished
 * waiting on the asset loader. Newbie names carry flag, order and scene; guidance names carry flag
 * and scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
    public class TutorialFileReader
    {
        #region -* READ FUNCTION *-
        /// <summary>
        /// TUTORIAL NEWBIE DATA ON LOAD AND ENUMERATE
        /// </summary>
        public IEnumerator ReadAllNewbieLua( Action<Dictionary<TUTORIAL_FLAG, List<NewbieTutorialData>>> on_read )
        {
            AssetsData loaded_bundle = null;
            yield return this.StartCoroutine( this.LoadBundle( TutorialSystem.TutorialScriptKind.newbie,
                    bundle => loaded_bundle = bundle
            ) );

            // Each asset becomes one record, and records are grouped by flag with each group
            // sorted by order. For example, assets 001__02__Home and 001__01__Home give flag 1 a
            // list with order 1 first. A name segment that is not an integer makes int.Parse
            // throw.
            var newbie_flag_dict = loaded_bundle.assets_list.Select( asset => this.ScriptToNewbieTutorialData( asset ) )
                                       .GroupBy( newbie_data => newbie_data.target_flag )
                                       .ToDictionary( grouped => grouped.Key, grouped => grouped.OrderBy( data => data.order ).ToList() );

            // Callers receive the dictionary only through this callback, after the bundle wait, so
            // they must run this as a coroutine.
            on_read( newbie_flag_dict );
        }

        /// <summary>
        /// チュートリアル新規データ一個読み込み
        /// </summary>
        public NewbieTutorialData ReadDebugNewbieLua( int flag, int order )
        {
            var directories = Directory.GetFiles( this.GetDebugDirectoryPath( TutorialSystem.TutorialScriptKind.newbie ) );
            // Picks the first .txt file whose name starts with the zero-padded flag and order;
            // flag 5 with order 3 looks for 005__03. First throws InvalidOperationException when
            // nothing matches.
            var load_path = directories.Where( f_name => Path.GetExtension( f_name ) == TutorialFileReader.SCRIPT_EXTENSION )
                                       .First( f_name => Path.GetFileName( f_name )
                                                .StartsWith( flag.ToString( "D3" ) + "__" + order.ToString( "D2" ) ) );

            var file_text = File.ReadAllText( load_path );

            //data生成
            var tutorial_data = new NewbieTutorialData();
            tutorial_data.file_name = Path.GetFileName( load_path );
            tutorial_data.target_flag = ( GameDefine.TUTORIAL_FLAG )flag;
            tutorial_data.order = order;
            tutorial_data.script = file_text;

            var split_name = Utility.SplitByString( Path.GetFileName( load_path ), "__" );
            // split_name keeps the extension, so target_scene would read "Home.txt" where the bundle
            // version gives "Home".
            tutorial_data.target_scene = split_name[ 2 ];

            return tutorial_data;
        }

        private NewbieTutorialData ScriptToNewbieTutorialData( UnityEngine.Object asset )
        {
            // Asset names carry no extension, so the third segment is the scene name itself;
            // segments 0 and 1 must parse as integers.
            var file_name_list = Utility.SplitByString( asset.name, "__" );

            return new NewbieTutorialData()
            {
                file_name = asset.name,
                target_flag = ( GameDefine.TUTORIAL_FLAG )int.Parse( file_name_list[ 0 ] ),
                order = int.Parse( file_name_list[ 1 ] ),
                script = ( asset as TextAsset ).text,
                target_scene = file_name_list[ 2 ],
            };
        }

        /// <summary>
        /// GUIDANCE DATA ON LOAD AND ENUMERATE
        /// </summary>
        public IEnumerator ReadGuidanceData( Action<bool, Dictionary<GuidanceData, string>> on_loaded )
        {
            AssetsData loaded_bundle = null;
            yield return this.StartCoroutine( this.LoadBundle( TutorialSystem.TutorialScriptKind.guidance,
                    bundle => loaded_bundle = bundle
            ) );

            // Every key is a new GuidanceData instance, so two assets with the same name still
            // give two entries rather than a duplicate-key exception. A lookup needs the original
            // key objects, not equal-looking ones.
            var ret = loaded_bundle.assets_list.ToDictionary(
                     text_asset =>
                     {
                         var file_name = text_asset.name;

                         var split_name = Utility.SplitByString( file_name, "__" );
                         return new GuidanceData()
                         {
                             file_name = file_name,
                             flag_id = int.Parse( split_name[ 0 ] ),
                             target_scene = split_name[ 1 ],
                             is_done = false,
                         };
                     }
                     ,
                     text_asset => ( text_asset as TextAsset ).text
             );

            // The bundle's is_load flag is passed through unchanged beside the parsed dictionary.
            on_loaded( loaded_bundle.is_load, ret );
        }

        /// <summary>
        /// 別所で読み込んだものを全部読み込む版
        /// </summary>
        public Dictionary<GuidanceData, string> ReadAllGuidanceLua_DEBUG()
        {
            var file_list = Directory.GetFiles( this.GetDebugDirectoryPath( TutorialSystem.TutorialScriptKind.guidance ) )
                                     .Where( path => Path.GetExtension( path ) == TutorialFileReader.SCRIPT_EXTENSION )
                                     .ToList()
                                     ;

            var ret = file_list.ToDictionary(
                        path =>
                        {
                            // The extension is stripped before splitting, so file_name and
                            // target_scene match what ReadGuidanceData produces from the same
                            // name.
                            var file_name = Path.GetFileNameWithoutExtension( path );

                            var split_name = Utility.SplitByString( file_name, "__" );
                            return new GuidanceData()
                            {
                                file_name = file_name,
                                flag_id = int.Parse( split_name[ 0 ] ),
                                target_scene = split_name[ 1 ],
                                is_done = false,
                            };
                        }
                        ,
                        path => File.ReadAllText( path )
                );

            return ret;
        }

        /// <summary>
        /// TUTORIALのバンドル指定でLOAD
        /// </summary>
        private IEnumerator LoadBundle( TutorialSystem.TutorialScriptKind kind, Action<AssetsData> on_loaded )
        {
            // The loader reports through its callback, which stores into this local. on_loaded is
            // then called with whatever was stored, once loadAsset's coroutine has finished; a
            // null on_loaded is allowed.
            AssetsData loaded_bundle = null;

            //読み込み
            var data_info = new AssetsData
            {
                path = "AssetBundle/Tutorial/",
                name = "tutorial_" + kind.ToString(),
                is_platform = true,
                callback = ( assets_data ) => loaded_bundle = assets_data,
            };

            // With kind newbie, the request built above asks for tutorial_newbie under
            // AssetBundle/Tutorial/.
            yield return this.StartCoroutine( GameSystem.instance.assets_data_load.loadAsset( data_info ) );

            if( on_loaded != null )
            {
                on_loaded( loaded_bundle );
            }
        }
        #endregion


        #region -* INTERNAL DATA *-
        /// <summary>
        /// Compared exactly against Path.GetExtension, so the debug readers ignore .TXT files.
        /// </summary>
        public const string SCRIPT_EXTENSION = ".txt";

        public string GetDebugDirectoryPath( TutorialSystem.TutorialScriptKind kind )
        {
            var base_path = UtilityIO.getLocalPath();
            // For kind guidance, this gives the local base path combined with
            // data/tutorial/guidance.
            return Path.Combine( base_path, "data/tutorial/" + kind.ToString() );
        }

        private Coroutine StartCoroutine( IEnumerator coroutine )
        {
            // Coroutines started by this reader live on TutorialSystem's MonoBehaviour and follow
            // that object's lifetime.
            return GameSystem.instance.tutorial_system.StartCoroutine( coroutine );
        }
        #endregion
    }
}
