/// <summary>
/// Called when the home characters' fade (HomeCharacterManager.WaitAlpha) has ended, with the message given to it.
/// </summary>
public delegate void HomeAlphaAnimationCallBack(string messeage);
