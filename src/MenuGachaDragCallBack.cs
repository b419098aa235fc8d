/// <summary>
/// What a drag area calls with the horizontal distance dragged.
/// </summary>
public delegate void MenuGachaDragCallBack( float in_move_x );
