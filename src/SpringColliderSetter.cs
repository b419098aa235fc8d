using UnityEngine;

/// <summary>
/// 揺れ骨の当たりの設定. Marks the body whose colliders the swinging bones keep out of.
/// </summary>
public class SpringColliderSetter : MonoBehaviour
{
}
