using UnityEngine;

/// <summary>
/// 武器種、敵種ごとの戦闘モーション: the skill motions of KindParamBase with the animators that
/// play them, loaded from an asset bundle.
/// </summary>
public class AttackParamBase : KindParamBase
{
	[Header("アニメーターのアセット名")]
	public string animator_asset_name_ = string.Empty;
	[Header("身長")]
	public int height_ = 140;
	[Header("ボス時の身長")]
	public int boss_height_ = 140;

	public RuntimeAnimatorController motion_controller_;	//!< モーション
	public RuntimeAnimatorController camera_controller_;	//!< カメラ

	/// <summary> アニメーターを読み込んだか </summary>
	public bool is_loaded { get; private set; }

	/// <summary>
	/// The load of the animators: the first controller of the bundle drives the model, the second
	/// the camera.
	/// </summary>
	public AssetsDataLoad.AssetsData GetAssetsData()
	{
		AssetsDataLoad.AssetsData in_data = new AssetsDataLoad.AssetsData();
		in_data.path		= "AssetBundle/BattleAnimator/";
		in_data.name		= animator_asset_name_;
		in_data.is_platform	= true;
		in_data.callback	= (data) =>
		{
			foreach (var asset in data.assets_list)
			{
				RuntimeAnimatorController ctrl = asset as RuntimeAnimatorController;
				if (ctrl == null) continue;
				if (motion_controller_ == null) motion_controller_ = ctrl;
				else if (camera_controller_ == null) camera_controller_ = ctrl;
			}
			is_loaded = true;
		};
		return in_data;
	}

	/// <summary> 開放 </summary>
	public void Unload()
	{
		motion_controller_	= null;
		camera_controller_	= null;
		is_loaded			= false;
	}
}
