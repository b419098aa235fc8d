/*
 * Links a character's BoxCollider to its HomeCharacterControl. SetHeight either resizes a body
 * collider to the given height or, for other colliders, lifts the object to that height.
 */
using UnityEngine;
/// <summary>
/// ホーム内でのキャラクターのコライダー
/// </summary>
public class HomeCharacterCollider : MonoBehaviour {
  [SerializeField] private BoxCollider collider_ = null;
  [SerializeField] private HomeCharacterControl ctrl_ = null;
  [SerializeField] private bool body_ = true;

  public HomeCharacterControl GetCharacterControl {
    get {
      return ctrl_;
    }
  }
  public bool GetBody {
    get {
      return body_;
    }
  }
  /// <summary>
  ///コライダー設定
  /// </summary>
  public bool EnableCllider {
    set {
      collider_.enabled = value;
    }
  }
  /// <summary>
  /// コライダーの高さ設定
  /// </summary>
  public void SetHeight(float size_) {
    if (body_) {
      // For a height of 1.6, the box is 0.3 by 1.6 by 0.3 with its centre at 0.8, so its base
      // rests on the local origin.
      collider_.size = new Vector3(0.3f, size_, 0.3f);
      collider_.center = Vector3.up * size_/2;
    }
    else {
      transform.localPosition = Vector3.up * size_;
    }
  }
}
