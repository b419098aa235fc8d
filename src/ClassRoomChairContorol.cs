/*
 * Plays push, pull and pull-wait clips on the chair's child Animator, and on Start creates three
 * child anchors at fixed local offsets that GetAnchor returns by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassRoomChairContorol : MonoBehaviour {
    Animator chair_anim = null;
    Vector3[] pos_list_ = {
        new Vector3(0.400f, 0.084f, 0.300f),
        new Vector3(0.41f, 0.060f, 0.323f),
        new Vector3(0.433f, 0.020f, 0.318f),
    };

    List<Transform> anchors_list_ = new List<Transform>();

    /// <summary>
    /// Works only after Start has built the anchors, and only for indices 0 to 2.
    /// </summary>
    public Transform GetAnchor(int size) 
    {
        return anchors_list_[size];
    }

    public void PlayChair(bool push) 
    {
        if(push)
           chair_anim.Play("chair_push");
        else 
            chair_anim.Play("chair_pull");
    }

    public void SetPullChair()
    {
        chair_anim.Play("chair_pull_wait");
    }

    private void Start() {
        chair_anim = GetComponentInChildren<Animator>();
        chair_anim.enabled = true;
        for(int i = 0; i < 3; i++){
            Transform anchor = new GameObject("Anchor_" + i).transform;
            anchors_list_.Add(anchor);
            // Parented with worldPositionStays false, so the position set next is an offset in the
            // chair's local space.
            anchor.SetParent(transform, false);
            anchor.localPosition = pos_list_[i];
        }
    }
}
