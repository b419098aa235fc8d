/// <summary>
/// What a lineup plate calls with its item id when it is tapped.
/// </summary>
public delegate void MenuGachaLineupCallBack( int in_item_id );
