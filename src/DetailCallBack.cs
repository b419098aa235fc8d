/// <summary>
/// An icon's detail window was asked for (or closed).
/// </summary>
public delegate void DetailCallBack( MenuCommonIcon in_icon );
