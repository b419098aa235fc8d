/*
 * Saves, loads and clears data under a name through a JsonData object that each call creates, with
 * _player_prefs_name set to that name. The public methods work synchronously. SaveJson calls its
 * callback after saving, and LoadJson reports through its return value whether data was found. Two
 * private coroutines instead hand conversion to ThreadJsonCtrl, poll its is_end every frame, and
 * read or write text files through UtilityIO.
 */
using System.Collections;
using UnityEngine;

public class SaveDataSystem : MonoBehaviour
{
    [SerializeField]
    ThreadJsonCtrl  thread_json_ctrl_;

    /// <summary>
    /// セーブデータのクリア
    /// </summary>
    public void ClearJson< T >( T in_data, string in_name ) where T : class {
        // The clear depends only on the name, so in_data plays no part in what is removed.
        JsonData json_data = new JsonData();
        json_data._player_prefs_name = in_name;
        json_data.ClearParam();
    }

    /// <summary>
    /// セーブデータへの書き込み
    /// </summary>
    /// <param name="in_data">書き込むデータ</param>
    public void SaveJson< T >( T in_data, string in_name, System.Action call_end ) where T : class {
        JsonData json_data = new JsonData();
        json_data._player_prefs_name = in_name;
        json_data.ToJsonParse( in_data );
        json_data.SaveParam();

        // The callback runs synchronously, after SaveParam has returned.
        if( call_end != null ) {
            call_end();
        }

    }

    /// <summary>
    /// セーブデータの読み込み
    /// </summary>
    /// <param name="out_data">このデータにロードしたデータをいれる</param>
    public bool LoadJson< T >( ref T out_data, string in_name ) where T : class {
        JsonData json_data = new JsonData();
        json_data._player_prefs_name = in_name;

        // When LoadParam returns false, out_data keeps whatever value the caller passed in, so
        // defaults set beforehand survive a missing save.
        if( json_data.LoadParam() == true ) {
            out_data = json_data.JsonParse< T >();
            return true;
        }

        return false;
    }

    /// <summary>
    /// 別スレッドでのJsonパース
    /// </summary>
    IEnumerator JsonParse< T >( string in_name ) where T : class {
        string json_text = UtilityIO.File.Read.TextName( in_name, "utf-8" );
        var thread_json = thread_json_ctrl_.JsonParse< T >( json_text );
        
        while( true ) {
            // Waits one frame at a time for the worker thread to finish parsing.
            if( thread_json.is_end ) {
                break;
            }

            yield return null;
        }

        // A failed parse is only logged. The parsed data is not passed back to the caller.
        if( thread_json.data == null ) {
            Debug.LogError( "SaveDataSystem.JsonParse Error!!" );
        }
    }

    /// <summary>
    /// 別スレッドでのJsonパース
    /// </summary>
    IEnumerator ToJsonParse< T >( T in_data, string in_name, System.Action call_end ) where T : class {
        var thread_json = thread_json_ctrl_.ToJsonParse< T >( in_data );

        while( true ) {
            if( thread_json.is_end ) {
                break;
            }

            yield return null;
        }

        // Empty output is logged, but the write below still runs and the callback still fires.
        if( thread_json.text == string.Empty ) {
            Debug.LogError( "SaveDataSystem.ToJsonParse Error!!" );
        }

        UtilityIO.File.Write.TextName( in_name, thread_json.text );

        if( call_end != null ) {
            call_end();
        }
    }
}
