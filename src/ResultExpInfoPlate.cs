using UnityEngine;

/// <summary>
/// 経験値結果プレート (the plate of a result screen that shows the rank and experience gained; its
/// ExpResultCtrl plays it).
/// </summary>
[RequireComponent(typeof(ExpResultCtrl))]
public class ResultExpInfoPlate : MonoBehaviour
{
}
