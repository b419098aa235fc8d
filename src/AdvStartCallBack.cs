/// <summary>
/// What the adventure start button calls when it is pressed.
/// </summary>
public delegate void AdvStartCallBack();
