/*
 * Unity component holding an inspector-editable list of GameObjects kept for reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectReference : MonoBehaviour
{
  // 参照を持っておきたいオブジェクトはこちらに保持する
  public List<GameObject> references;
}
