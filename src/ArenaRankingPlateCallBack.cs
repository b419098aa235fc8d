/// <summary>
/// What a ranking plate calls when it or its detail button is tapped.
/// </summary>
public delegate void ArenaRankingPlateCallBack( ArenaRankingPlate in_plate, int in_number );
