/// <summary>
/// What the option screen's default button calls when it is pressed.
/// </summary>
public delegate void DefaultButtonCallBack();
