/*
 * Tracks a play_end flag for a loading phase and starts and stops the global now_loading display.
 * play resets the flag through a one-frame coroutine whose first step runs at once, and end sets
 * it. The loading count and time stay zero, since nothing here assigns them. The color setter
 * needs label_ to be assigned in the inspector.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

public class Loading : MonoBehaviour
{
    //---------------------------------------------------------------
    // private     メンバ変数
    //---------------------------------------------------------------
    private bool                    play_end_   = false;        
    private int                     loading_cnt_ = 0;
    private int                     loading_time_ = 0;

    [SerializeField]
    private UILabel                 label_              = null;
    
    //---------------------------------------------------------------
    // Get/Set     プロパティ
    //---------------------------------------------------------------
    public bool play_end
    {
        get { return play_end_; }
    }

    public int loading_cnt
    {
        get { return loading_cnt_; }
    }

    public int loading_time
    {
        get { return loading_time_; }
    }

    public Color color
    {
        set { label_.color = value; }
    }

    //---------------------------------------------------------------
    // Use         メソッド
    //---------------------------------------------------------------
    private IEnumerator PlayCoroutine()
    {
        play_end_ = false;

        yield return null;
    }

    public void play()
    {
        StartCoroutine(PlayCoroutine());

        GameSystem.instance.now_loading.play();
    }

    public void end()
    {
        play_end_ = true;

        GameSystem.instance.now_loading.stop();
    }
}
