/*
 * Serializable snapshot of a saved avatar scene: a save time, a background ID, integer camera root
 * and camera angles, a zoom value, and one AvatarSaveData entry per saved avatar.
 */
using System;
using System.Collections.Generic;

/// アバター保存
[Serializable]
public class AvatarSaveList
{
	/// ////// サーバー
	/// 保存用時刻(セーブした日時を表示する用で使用)
	public int					save_time_;

	////// カメラ
	/// 背景ID
	public int					background_;

	// カメラ角度
	public int					camera_root_angle_x;
	public int					camera_root_angle_y;

	public int					camera_angle_x;
	public int					camera_angle_y;

	// ズーム
	public int					camera_zoom;

	/// 保存データ
	public List<AvatarSaveData> save_data = new List<AvatarSaveData>();
}
