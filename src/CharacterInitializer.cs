/*
 * Holds the inspector-assigned body, hair and face prefabs and the animator controllers for one
 * character; it has no methods, so other code reads these public fields.
 */
using UnityEngine;
using DG.Tweening;
using Sound;


public class CharacterInitializer : MonoBehaviour
{

    [Header("ボディのプレハブです")]

    [SerializeField]
    public Transform body_prefab;

    [Header("髪のプレハブです")]
    [SerializeField]
    public Transform hair_prefab;

    [Header("顔のプレハブです")]

    [SerializeField]
    public Transform face_prefab;

    [Space(15)]
    [Header("用いるアニメーターです")]

    [SerializeField]
    public RuntimeAnimatorController playerAnimator;

    /// <summary>
    /// The header says this flag enables faceAnimator; nothing in this class reads it.
    /// </summary>
    [Header("下記の顔のアニメーターを有効にします")]

    [SerializeField]
    public bool debug_face_control;

    [Header("顔のアニメーターです")]

    [SerializeField]
    public RuntimeAnimatorController faceAnimator;

}
