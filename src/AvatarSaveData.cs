using System;

/// アバターセーブデータ
[Serializable]
public class AvatarSaveData
{
	////// サーバー
	/// 保存データ
	public AvatarParam		save_data;
	/// X座標
	public int				x;
	/// Y座標
	public int				y;

	/// 角度H
	public int				angle_h_;
	/// 角度V
	public int				angle_v_;
	/// 回転角度
	public int				rotation_;
	/// 目のオフセットX
	public int				eye_delta_x_;
	/// 目のオフセットY
	public int				eye_delta_y_;
	/// ターゲットオフセットX
	public int				target_x_;
	/// ターゲットオフセットY
	public int				target_y_;
	/// ターゲットオフセットZ
	public int				target_z_;

	/// 現在のモーションID
	public int 				motion		= 1;

	/// 現在の表情ID
	public int 				emotion		= 1;
}
