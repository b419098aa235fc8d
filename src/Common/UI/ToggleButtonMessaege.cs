using UnityEngine;

namespace Common.UI {
/// <summary>
/// A button that steps to its next state (toggleIndex, wrapping after the last) each time it is
/// tapped while its group may act, shows that state's sprite, and then sends functionName_ to
/// target_.
/// </summary>
public class ToggleButtonMessaege : Button {
  [SerializeField]
  public GameObject                        target_;
  [SerializeField]
  public string                            functionName_       = string.Empty;
  [SerializeField]
  private UISprite                         sprite_;
  [SerializeField]
  private string[]                         sprite_names_       = new string[0];	//!< 状態ごとのスプライト
  [SerializeField]
  private int                              toggle_count_       = 2;				//!< 状態の数

  private int                              toggle_index_       = 0;

  public int                               toggleIndex{
    get{
      return toggle_index_;
    }
    set{
      toggle_index_     = value;
      if( sprite_ != null && toggle_index_ < sprite_names_.Length ){
        sprite_.spriteName  = sprite_names_[ toggle_index_ ];
      }
    }
  }

  new void OnClick(){
    push( );
  }

  public override bool push(){
    bool                   result    = base.push();

    if( result ){
      toggleIndex       = ( toggle_index_ + 1 ) % toggle_count_;
      Send( );
    }
    return result;
  }

  new void Send() {
    if( string.IsNullOrEmpty( functionName_ ) ){return;}
    if( target_ == null ){
      target_           = gameObject;
    }
    target_.SendMessage( functionName_ , SendMessageOptions.DontRequireReceiver );
  }
}
}
