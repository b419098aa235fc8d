/// <summary>
/// What the clear icon of the arrangement calls when it is tapped.
/// </summary>
public delegate void ClearCharaCallBack( ClearCharaIcon in_icon );
