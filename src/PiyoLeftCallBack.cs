/// <summary>
/// A window's button callback.
/// </summary>
public delegate void PiyoLeftCallBack();
