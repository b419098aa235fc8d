using UnityEngine;

/// <summary>
/// 揺れ骨の設定. Marks a part of a model (hair, equipment) whose bones swing.
/// </summary>
public class SpringBoneSetter : MonoBehaviour
{
}
