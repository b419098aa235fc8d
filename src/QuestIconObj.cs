/*
 * Cycles a UISprite through sprite_name_list_ and shows each name for timer_ seconds. A coroutine
 * started in Start runs it in an endless loop for the object's whole lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestIconObj : MonoBehaviour
{
    private int             sprite_count_;

    // 公開
    [SerializeField] private float                 timer_;
    [SerializeField] private UISprite              sprite_;
    [SerializeField] private List<string>          sprite_name_list_ = new List<string>();

    // OnStart(ゲーム起動時)
    void Start()
    {
        StartCoroutine(playCoroutine());
    }

    // OnUpdate(フレーム更新)
    void Update()
    {
    }

    private void setSprite( string sprite_name )
    {
        sprite_.spriteName = sprite_name;
    }

    private IEnumerator playCoroutine()
    {
        while( true )
        {
            setSprite( sprite_name_list_[sprite_count_] );
            sprite_count_++;
            // With three names, the index goes 0, 1, 2 and then wraps back to 0.
            sprite_count_ = ( sprite_count_ >= sprite_name_list_.Count) ? 0 : sprite_count_;

            yield return new WaitForSeconds(timer_);
        }
    }
}
