using UnityEngine;

namespace Common.UI {
  /// <summary>
  /// A long-tap button of a sprite (the base of ButtonMessageLongTap).
  /// </summary>
  [System.Obsolete("If you need to catch \"long press\" message, use LongPressNotifier.cs instead.")]
  public class ButtonSpriteLongTap : ButtonLongTap {
  }
}
