using UnityEngine;

/// <summary>
/// デバッグ用のテキスト表示. The game system's debug text box, shown while a battle's debug
/// dialog rendering is on.
/// </summary>
public class DebugTextBoxRender : MonoBehaviour
{
}
