/*
 * Settings for one battle background: the asset path and object name to load, the candidate
 * placements (each a Y angle and a position), and the fog.
 */
using UnityEngine;

/// <summary>
/// 戦闘背景のパラメータ
/// </summary>
[System.Serializable]
public class BattleBackGroundParam
{
	/// <summary>
	/// 背景の配置候補
	/// </summary>
	[System.Serializable]
	public class Location
	{
		public float	angle;		//!< Y軸の角度
		public Vector3	position;	//!< 位置
	}

	public int			instance_id;						//!< 背景ID
	public string		battle_map_asset_pass	= "";		//!< アセットのパス
	public string		battle_map_name			= "";		//!< 背景オブジェクトの名前
	public Location[]	random_location			= new Location[0];	//!< 配置候補
	public FogMode		fogMode					= FogMode.ExponentialSquared;	//!< フォグ
	public Color		fogColor				= new Color(0.5f, 0.5f, 0.5f, 1.0f);
	/// <summary>
	/// As in Unity's fog settings, density applies to the exponential modes; the start and end
	/// distances apply only to Linear.
	/// </summary>
	public float		fogDensity				= 0.01f;
	public float		fogStartDistance;
	public float		fogEndDistance			= 300.0f;
}
