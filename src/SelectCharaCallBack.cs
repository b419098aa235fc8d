/// <summary>
/// What a character icon of the view mode calls when it is tapped.
/// </summary>
public delegate void SelectCharaCallBack( SelectCharaIcon in_icon );
