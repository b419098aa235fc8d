/*
 * Loads an asset bundle texture into sprite_ from the configured path and name, either on Start
 * when open_load_ is set or later through Load.
 */
using UnityEngine;

public class MenuBackGround : MenuPrefabBase {
  public AssetBundleSprite sprite_;
  public bool open_load_  = true;
  public string asset_data_path_ = string.Empty;
  public string asset_data_name_ = string.Empty;
  // Use this for initialization
  public void Start () {
    if( open_load_ ){
      sprite_.LoadTexture( asset_data_path_ , asset_data_name_ , asset_data_name_ ,true ,null);
    }
  }

  public void Load(){
    sprite_.LoadTexture( asset_data_path_ , asset_data_name_ , asset_data_name_ ,true ,null);
  }
}
