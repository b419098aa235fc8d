global using IButtonSound = Common.UI.IButtonSound;

namespace Common.UI
{
  /// <summary>
  /// ボタンの押下音: the sound that a button plays when pushed.
  /// </summary>
  public interface IButtonSound
  {
    string sound_on_push { get; }
  }
}
