using UnityEngine;

namespace Common.UI {
  /// <summary>
  /// A button drawn by a sprite (the base of ButtonMessage): it shows push_on while pressed and
  /// push_off otherwise.
  /// </summary>
  public class ButtonSprite : Button {
    [SerializeField]
    public UISprite                          sprite;
    [SerializeField]
    public string                            push_off            = string.Empty;
    [SerializeField]
    public string                            push_on             = string.Empty;

    public override void OnPress ( bool isPressed ){
      base.OnPress( isPressed );
      if( sprite != null && !string.IsNullOrEmpty( push_on ) ){
        sprite.spriteName        = is_pressed_ ? push_on : push_off;
      }
    }
  }
}
