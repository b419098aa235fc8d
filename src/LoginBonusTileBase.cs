/*
 * Base for reward tiles. Start instantiates the icon prefab under the container, and
 * CommitProperties loads the icon for IconMasterId only when the id has changed. OnDisable
 * destroys the container together with the icon.
 */
using UnityEngine;

/// <summary>
/// ログインボーナス単体（ログインボーナスは複数のアイテムを持つ）の基底クラス
/// </summary>
public class LoginBonusTileBase : InvalidatingComponentBase
{
	/// <summary> 表示するアイコン </summary>
	[SerializeField]
	private GameObject iconPrefab;
	[SerializeField]
	private Transform iconContainer;

	/// <summary> アイコン本体 </summary>
	protected MenuCommonIcon icon;

	/// <summary>
	/// Null until the first commit, so the first comparison with IconMasterId fails and the icon is
	/// loaded.
	/// </summary>
	protected int? SettedIconMasterId;

	public int IconMasterId { get; set; }

	protected bool LoadedIcon { get; set; }


	protected override void CommitProperties()
	{
		// アイコンの設置
		if (this.icon != null)
		{
			// やんわりすでに読み込んでいれば設置処理をスキップ
			var already_loaded_same_icon = this.SettedIconMasterId == IconMasterId;
			if (!already_loaded_same_icon)
			{
				System.EventHandler on_loaded = (_, __) => this.LoadedIcon = true;
				this.icon.SetIcon(IconMasterId);
				on_loaded(icon, System.EventArgs.Empty);
			}
		}
		this.SettedIconMasterId = IconMasterId;
	}

	protected virtual void Start()
	{
		this.icon = Object.Instantiate(this.iconPrefab).GetComponent<MenuCommonIcon>();
		this.icon.transform.SetParent(this.iconContainer);
		// Scale and position are reset after reparenting, so the icon sits at the container's
		// origin at unit scale.
		this.icon.transform.localScale = Vector3.one;
		this.icon.transform.localPosition = Vector3.zero;
	}

	protected virtual void OnDisable()
	{
		if (this.iconContainer != null)
		{
			Destroy(this.iconContainer.gameObject);
		}
	}
}
