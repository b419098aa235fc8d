/// <summary>
/// What a piece recipe element calls when it is pressed: the element, its recipe and which button (1 or 2).
/// </summary>
public delegate void ElementCallBack( PieceElementEvent in_element, PieceRecipeData in_recipe_data, int in_type );
