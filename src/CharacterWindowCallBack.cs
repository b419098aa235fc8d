/// <summary>
/// What a party member's window calls when its costume, weapon or summon is tapped.
/// </summary>
public delegate void CharacterWindowCallBack( MenuPartyCharacterWindow in_window, SelectWindowMode in_mode );
