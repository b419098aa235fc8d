/// <summary>
/// What a gacha capsule calls with its item when it is tapped.
/// </summary>
public delegate void MenuGachaCapsuleCallBack( GetGachaItemData in_item_data );
