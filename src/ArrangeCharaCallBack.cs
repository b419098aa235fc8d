/// <summary>
/// What an arranged character's icon calls when it is tapped.
/// </summary>
public delegate void ArrangeCharaCallBack( ArrangeCharaIcon in_icon );
