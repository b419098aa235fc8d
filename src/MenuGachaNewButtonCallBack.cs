/// <summary>
/// What a gacha button calls with its button index when it is pressed.
/// </summary>
public delegate void MenuGachaNewButtonCallBack( int in_index );
