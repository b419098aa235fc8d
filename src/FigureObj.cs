/*
 * Displays one figure: a full texture or a sprite atlas, plus separate eye and mouth sprites
 * animated by coroutines. Loads run as coroutines that clear is_load and set it again when done,
 * and setTexture applies the loaded texture afterwards. Each animation loop is stopped by setting
 * its flag. Starting one first raises that flag, then a wait coroutine stops the previous loop and
 * starts a new one that clears it. end unloads the texture, returns the atlas to the pool and asks
 * the eye and mouth loops to stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/***********************************************************/
/// <summary>
/// フィギュアオブジェクト.
/// </summary>
/***********************************************************/
public class FigureObj : MonoBehaviour
{
    /// <summary>
    /// Supplies the eye and mouth sprite names. The loops read indices 0 to 2, so each array needs
    /// at least three entries.
    /// </summary>
    private FigureData.Param param_;
    /// <summary>
    /// Stop requests for the three animation loops. Setting one true makes its loop exit on its
    /// next pass, and each loop clears its own flag when it starts.
    /// </summary>
    private bool is_voice_ = false;                 /// ボイス再生終了フラグ.
    private bool is_mouth_ = false;                 /// 口パク終了フラグ.
    private bool is_eye_ = false;                   /// 瞬き終了フラグ.
    /// <summary>
    /// Written by both loaders. Each clears it on start and sets it on finish.
    /// </summary>
    private bool is_load_ = false;                  /// 読み込み中か.
    private bool is_end_ = false;                   /// 終了したかどうか.
    private Texture texture_base_ = null;           /// ロードしたテクスチャ.
    private UIAtlas atlas_ = null;                  /// ロードしたアトラス.
    /// <summary>
    /// Kept so a restart can stop the previous loop before starting a new one.
    /// </summary>
    private Coroutine eye_coroutine_ = null;        /// 瞬きコルーチン.
    private Coroutine mouth_coroutine_ = null;      /// 口パクコルーチン.
    private Coroutine voice_coroutine_ = null;      /// 口パクコルーチン(ボイス有).

    [SerializeField]
    private GameObject body_ = null;

    [SerializeField]
    private UITexture texture_ = null;

    [SerializeField]
    private UISprite sprite_ = null;

    [SerializeField]
    private UISprite sprite_eye_ = null;

    [SerializeField]
    private UISprite sprite_mouth_ = null;

    public FigureData.Param param
    {
        get
        {
            return param_;
        }

        set
        {
            param_ = value;
        }
    }

    public bool is_load
    {
        get
        {
            return is_load_;
        }
    }

    public bool is_end
    {
        get
        {
            return is_end_;
        }
    }

    /// <summary>
    /// Shows or hides only the body_ object. The coroutines keep running either way.
    /// </summary>
    public bool is_active
    {
        get
        {
            return body_.activeSelf;
        }

        set
        {
            body_.SetActive(value);
        }
    }

    public UISprite sprite
    {
        get
        {
            return sprite_;
        }
    }

    public UISprite sprite_eye
    {
        get
        {
            return sprite_eye_;
        }
    }

    public UISprite sprite_mouth
    {
        get
        {
            return sprite_mouth_;
        }
    }

    /****************************************************************/
    /// <summary>
    /// テクスチャのロード.
    /// </summary>
    /// <param name="file_path"> ファイルパス.</param>
    /****************************************************************/
    private IEnumerator loadTextureCoroutine(string file_path)
    {
        is_load_ = false;

        // Asynchronous load from Resources, checked once per frame until done.
        ResourceRequest res_req = Resources.LoadAsync<Texture>(file_path);
        while (!res_req.isDone)
        {
            yield return null;
        }

        // The previous texture is unloaded only after the new one has arrived, so it stays valid
        // during the load. The new one is not displayed until setTexture.
        if (texture_base_ != null)
        {
            Resources.UnloadAsset(texture_base_);
            texture_base_ = null;
        }
        texture_base_ = res_req.asset as Texture;

        is_load_ = true;
        yield return null;
    }

    /****************************************************************/
    /// <summary>
    /// アトラスのロード.
    /// </summary>
    /// <param name="file_path"> ファイルパス.</param>
    /****************************************************************/
    private IEnumerator loadAtlasCoroutine(string file_path)
    {
        is_load_ = false;

        ResourceRequest res_req = Resources.LoadAsync<GameObject>(file_path);
        while (!res_req.isDone)
        {
            yield return null;
        }

        GameObject atlas_prefab = res_req.asset as GameObject;
        // The atlas is spawned from the "Adventure" pool at the origin with no parent, and end
        // returns it with Despawn.
        GameObject atlas_obj = GameSystem.instance.pool_system.Spawn("Adventure", atlas_prefab.transform, Vector3.zero, Quaternion.identity, null).gameObject;
        atlas_ = atlas_obj.GetComponent<UIAtlas>();
        // One atlas instance is shared by the body, eye and mouth sprites.
        sprite_.atlas = atlas_;
        sprite_eye_.atlas = atlas_;
        sprite_mouth_.atlas = atlas_;

        is_load_ = true;
        yield return null;
    }

    /****************************************************************/
    /// <summary>
    /// 瞬きアニメーション再生.
    /// </summary>
    /****************************************************************/
    private IEnumerator playEyeCoroutine()
    {
        is_eye_ = false;

        while (true)
        {
            // Frame 0 is set before the stop check, so the loop always ends showing the resting
            // frame.
            setSpriteEye(param_.name_sprite_eye_[0]);

            if (is_eye_)
            {
                break;
            }

            // Open-eye pause of 3 to 4 seconds. With the two 0.01 s blink frames, a cycle with
            // rate 3.5 lasts about 3.52 s.
            float rate = Random.Range(3.0f, 4.0f);
            yield return new WaitForSeconds(rate);

            setSpriteEye(param_.name_sprite_eye_[1]);
            yield return new WaitForSeconds(0.01f);

            setSpriteEye(param_.name_sprite_eye_[2]);
            yield return new WaitForSeconds(0.01f);
        }
    }


    /****************************************************************/
    /// <summary>
    /// 口パクアニメーション再生.
    /// </summary>
    /****************************************************************/
    private IEnumerator playMouthCoroutine()
    {
        is_mouth_ = false;

        while (true)
        {
            setSpriteMouth(param_.name_sprite_mouth_[0]);

            if (is_mouth_)
            {
                break;
            }

            // One mouth cycle is 0.07 + 0.04 + 0.07 = 0.18 s, about 5.5 per second. A stop request
            // is honoured within one cycle.
            yield return new WaitForSeconds(0.07f);

            setSpriteMouth(param_.name_sprite_mouth_[1]);
            yield return new WaitForSeconds(0.04f);

            setSpriteMouth(param_.name_sprite_mouth_[2]);
            yield return new WaitForSeconds(0.07f);
        }
    }

    /****************************************************************/
    /// <summary>
    /// 口パクアニメーション再生(ボイス有).
    /// </summary>
    /****************************************************************/
    private IEnumerator playMouthVoiceCoroutine(int in_message_id)
    {
        is_voice_ = false;

        while (true)
        {
            setSpriteMouth(param_.name_sprite_mouth_[0]);

            if (is_voice_)
            {
                break;
            }

            yield return new WaitForSeconds(0.07f);

            setSpriteMouth(param_.name_sprite_mouth_[1]);
            yield return new WaitForSeconds(0.04f);

            setSpriteMouth(param_.name_sprite_mouth_[2]);
            yield return new WaitForSeconds(0.07f);
        }
    }

    /****************************************************************/
    /// <summary>
    /// 瞬きアニメーション再生のためのコルーチン.
    /// </summary>
    /****************************************************************/
    private IEnumerator waitEyeCoroutine()
    {
        // Entered right after playEye has called endEye, so the flag is already true and the check
        // passes on its first pass.
        while (true)
        {
            if (is_eye_)
            {
                break;
            }
        }
        // Stops the old loop and starts a new one. The new loop clears is_eye_ when it begins.
        if (eye_coroutine_ != null)
        {
            StopCoroutine(eye_coroutine_);
        }
        eye_coroutine_ = StartCoroutine(playEyeCoroutine());
        yield return null;
    }

    /****************************************************************/
    /// <summary>
    /// 口パクアニメーション再生のためのコルーチン.
    /// </summary>
    /****************************************************************/
    private IEnumerator waitMouthCoroutine()
    {
        while (true)
        {
            if (is_mouth_)
            {
                break;
            }
        }
        if (mouth_coroutine_ != null)
        {
            StopCoroutine(mouth_coroutine_);
        }
        mouth_coroutine_ = StartCoroutine(playMouthCoroutine());
        yield return null;
    }

    /****************************************************************/
    /// <summary>
    /// 口パクアニメーション再生のためのコルーチン(ボイス有).
    /// </summary>
    /****************************************************************/
    private IEnumerator waitMouthVoiceCoroutine(int in_message_id)
    {
        while (true)
        {
            if (is_voice_)
            {
                break;
            }
        }
        if (voice_coroutine_ != null)
        {
            StopCoroutine(voice_coroutine_);
        }
        voice_coroutine_ = StartCoroutine(playMouthVoiceCoroutine(in_message_id));
        yield return null;
    }

    /****************************************************************/
    /// <summary>
    /// テクスチャをロードする.
    /// </summary>
    /// <param name="file_path"> ファイルパス.</param>
    /****************************************************************/
    public void loadTexture(string file_path)
    {
        StartCoroutine(loadTextureCoroutine(file_path));
    }

    /****************************************************************/
    /// <summary>
    /// アトラスをロードする.
    /// </summary>
    /// <param name="file_path"> ファイルパス.</param>
    /****************************************************************/
    public void loadAtlas(string file_path)
    {
        StartCoroutine(loadAtlasCoroutine(file_path));
    }

    /****************************************************************/
    /// <summary>
    /// スプライトの設定.
    /// </summary>
    /// <param name="sprite_name"> スプライト名.</param>
    /****************************************************************/
    public void setSprite(string sprite_name)
    {
        // MakePixelPerfect resizes the sprite widget to the sprite's native pixel size, so a frame
        // change can change its size.
        sprite_.spriteName = sprite_name;
        sprite_.MakePixelPerfect();
    }

    /****************************************************************/
    /// <summary>
    /// 瞬きスプライトの設定.
    /// </summary>
    /// <param name="sprite_name"> スプライト名.</param>
    /****************************************************************/
    public void setSpriteEye(string sprite_name)
    {
        sprite_eye_.spriteName = sprite_name;
        sprite_eye_.MakePixelPerfect();
    }

    /****************************************************************/
    /// <summary>
    /// 口パクスプライトの設定.
    /// </summary>
    /// <param name="sprite_name"> スプライト名.</param>
    /****************************************************************/
    public void setSpriteMouth(string sprite_name)
    {
        sprite_mouth_.spriteName = sprite_name;
        sprite_mouth_.MakePixelPerfect();
    }

    /****************************************************************/
    /// <summary>
    /// テクスチャの設定.
    /// </summary>
    /****************************************************************/
    public void setTexture()
    {
        // Meaningful only after a texture load has finished. Before that it assigns the previous
        // texture, or null.
        texture_.mainTexture = texture_base_;
    }

    /****************************************************************/
    /// <summary>
    /// 瞬きアニメーション再生.
    /// </summary>
    /****************************************************************/
    public void playEye()
    {
        // The stop flag is raised first so the wait coroutine passes its check at once and
        // replaces any running loop.
        endEye();
        StartCoroutine(waitEyeCoroutine());
    }

    /****************************************************************/
    /// <summary>
    /// 瞬きアニメーション終了.
    /// </summary>
    /****************************************************************/
    public void endEye()
    {
        // Without a restart, the running loop exits on its next pass, which can be up to about
        // 4.02 s later.
        is_eye_ = true;
    }

    /****************************************************************/
    /// <summary>
    /// 口パクアニメーション再生.
    /// </summary>
    /****************************************************************/
    public void playMouth()
    {
        endMouth();
        StartCoroutine(waitMouthCoroutine());
    }

    /****************************************************************/
    /// <summary>
    /// 口パクアニメーション終了.
    /// </summary>
    /****************************************************************/
    public void endMouth()
    {
        // Takes effect within one 0.18 s mouth cycle, leaving frame 0 shown.
        is_mouth_ = true;
    }

    /****************************************************************/
    /// <summary>
    /// 口パクアニメーション再生(ボイス有).
    /// </summary>
    /****************************************************************/
    public void playMouthVoice(int in_message_id)
    {
        endMouthVoice();
        // Same restart sequence as playMouth, but it uses the voice loop and its own flag and
        // handle.
        StartCoroutine(waitMouthVoiceCoroutine(in_message_id));
    }

    /****************************************************************/
    /// <summary>
    /// 口パクアニメーション終了(ボイス有).
    /// </summary>
    /****************************************************************/
    public void endMouthVoice()
    {
        is_voice_ = true;
    }

    /****************************************************************/
    /// <summary>
    /// 画像の破棄.
    /// </summary>
    /****************************************************************/
    public void end()
    {
        // is_end_ stays false during teardown and becomes true only after every release below has
        // run.
        is_end_ = false;
        texture_.mainTexture = null;
        if (texture_base_ != null)
        {
            Resources.UnloadAsset(texture_base_);
            texture_base_ = null;
        }
        // Returns the pooled atlas and detaches all three sprites from it.
        if (atlas_ != null)
        {
            GameSystem.instance.pool_system.Despawn("Adventure", atlas_.transform, 0.0f);
            sprite_.atlas = null;
            sprite_eye_.atlas = null;
            sprite_mouth_.atlas = null;
            atlas_ = null;
        }
        // Only the eye and mouth loops are asked to stop here. Each one exits on its next pass.
        endEye();
        endMouth();
        is_end_ = true;
    }
}
