using UnityEngine;

/// <summary>
/// What a synthesis plate calls when it is pressed: its recipe, its position and the plate.
/// </summary>
public delegate void PushButtonCallBack( RecipeData in_data, Vector3 in_pos, SynthesisPlate in_plate );
