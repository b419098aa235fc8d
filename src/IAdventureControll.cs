/// <summary>
/// A story scene runner: loads and plays a scene, and hands out the controllers that it drives.
/// </summary>
public interface IAdventureControll
{
	bool				is_load{ get; }			//!< ロードが完了したか
	bool				is_end{ get; }			//!< 終了したか
	MessageCtrl			message_ctrl{ get; }	//!< メッセージコントローラ
	FigureCtrl			figure_ctrl{ get; }		//!< 表示物コントローラ
	BgCtrl				bg_ctrl{ get; }			//!< 背景コントローラ

	void				load( int in_scene_no, string in_file_path, string in_file_name );
	void				play( int in_scene_no );
}
