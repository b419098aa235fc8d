/*
 * Marks the start and end of a loading phase and drives the global now_loading display.
 * PlayCoroutine clears play_end_ synchronously when play starts it, and end sets the flag again.
 * loading_cnt_ and loading_time_ keep their initial zero, since no code here changes them. The
 * color setter writes straight to the serialized label, which must be assigned.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;
using System.Collections.Generic;

public class Downloading : MonoBehaviour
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

        // now_loading is started after play_end_ has already been reset.
        GameSystem.instance.now_loading.play();
    }

    public void end()
    {
        play_end_ = true;

        GameSystem.instance.now_loading.stop();
    }
}
