using UnityEngine;

/// <summary>
/// ポイント結果プレート (the plate of a result screen that shows the points gained; its
/// PointResultCtrl plays it).
/// </summary>
[RequireComponent(typeof(PointResultCtrl))]
public class ResultPointInfoPlate : MonoBehaviour
{
}
