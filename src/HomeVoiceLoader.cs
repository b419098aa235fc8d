/*
 * Loads a character's first voice and its character resources in parallel. Each side sets its own
 * flag, and is_load is true only when both have finished. load resets both flags, so is_load reads
 * false until the new loads complete.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// ホームのキャラのロード
/// </summary>
public class HomeVoiceLoader : MonoBehaviour {
    /// <summary>
    /// キャラID
    /// </summary>
    public int character_id;

    bool is_voice_load_;
    bool is_chara_load_;

    CharacterResourcesManager resources_manager_;

    /// <summary>
    /// 終了フラグ
    /// </summary>
    public bool is_load
    {
        get { return is_voice_load_ && is_chara_load_; }
    }

    /// <summary>
    /// 呼び出し
    /// </summary>
    public void load(HomeMain main)
    {
        is_chara_load_ = false;
        is_voice_load_ = false;
        // Voiceの読み込みコールバック
        string voice_name = "vo_first_" + (character_id % 10000000).ToString("D4");
        GameSystem.instance.sound_ctrl.SoundDataLoadList( "voice/first/", voice_name, EndVoiceLoadCallBack );
        // CharacterResourcesManagerが同時にLoadしつづけるとLoad中のDataが消えるので、isの判定util
        resources_manager_ = gameObject.AddComponent<CharacterResourcesManager>();
        StartCoroutine( CharacterLoad() );
    }
    IEnumerator CharacterLoad()
    {
        resources_manager_.SetTagName("introduce");
        StartCoroutine( resources_manager_.loadCoroutine(character_id, CharacterResourcesManager.ControlType.Normal) );
        while (!resources_manager_.is_load)
        {
            yield return null;
        }
        // The character is initialized, kept for one frame and despawned before the load counts as
        // done.
        resources_manager_.CharacterInitialize(CharacterResourcesManager.ControlType.Normal,true, false);
        yield return null;
        resources_manager_.CharacterDespawn();
        is_chara_load_ = true;
    }

    private void EndVoiceLoadCallBack()
    {
        is_voice_load_ = true;
    }
}
