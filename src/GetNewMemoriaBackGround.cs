/*
 * Sets the background UITexture to an entry of texture_, chosen by index.
 */
using UnityEngine;

public class GetNewMemoriaBackGround : MenuPrefabBase {

  [SerializeField]
  UITexture   back_sprite_;
  //プリハブの時があるんで、testureは直接指定
  [SerializeField]
  Texture2D[]  texture_;
  public void SetTextureName(int texture_id){
    back_sprite_.mainTexture  = texture_[texture_id];
  }
}
