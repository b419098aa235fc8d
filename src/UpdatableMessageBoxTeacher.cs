/*
 * Message box variant that animates page changes and can swap the guide character picture.
 * MoveNext reverses every update animation, waits until all end, changes the text, then plays them
 * forward and waits again. isUpdating stays true for that whole span.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Tutorial;

public class UpdatableMessageBoxTeacher : UpdatableMessageBox
{
    [SerializeField][Header("プレハブ内参照.")] List<ScaleAnimation> message_update_animation_;
    [SerializeField] UITexture character_texture_;
    [SerializeField][Header("リソース参照.")] List<Texture2D> guide_character_textures_;

    public bool isUpdating { get; private set; }

    public void SetTexture(int index)
    {
        character_texture_.mainTexture = guide_character_textures_[index];
    }

    public override void MoveNext()
    {
        StartCoroutine(UpdateMessageCoroutine());
    }

    IEnumerator UpdateMessageCoroutine()
    {
        isUpdating = true;
        message_update_animation_.ForEach(anim => anim.reverse());
        while (message_update_animation_.Any(anim => !anim.isEnd()))
        {
            yield return null;
        }
        // The text changes only while every update animation has finished its reverse.
        base.MoveNext();
        message_update_animation_.ForEach(anim => anim.play());
        while (message_update_animation_.Any(anim => !anim.isEnd()))
        {
            yield return null;
        }
        isUpdating = false;
    }
}
