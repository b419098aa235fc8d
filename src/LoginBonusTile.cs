/*
 * Shows one day's reward tile with an icon, a localized quantity label, a cleared mark and a
 * cleared animation. The owner sets the properties, and CommitProperties turns them into visible
 * state. StartAnimationForcely later plays the effect, but only after CommitProperties has flagged
 * the icon as loaded.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// ログインボーナス単体（ログインボーナスは複数のアイテムを持つ）
/// </summary>
public sealed class LoginBonusTile : LoginBonusTileBase
{
	/// <summary> クリアエフェクトの遅延 </summary>
	private const float DELAY_CLEARED_EFFECT = 0.8f;

	private const int QUANTITY_MAX = 999999;
	private const int DAYS_MAX = 999;


	/// <summary> 表示数 </summary>
	[SerializeField]
	private LocalizeUILabel quantityComponent;

	/// <summary> クリア済みアイコン </summary>
	[SerializeField]
	private GameObject clearedIconComponent;

	/// <summary> クリアに切り替わるアニメーション </summary>
	[SerializeField]
	private GameObject clearedAnimationComponent;

	[SerializeField]
	private UISprite item_sprite_;

	#region プロパティ
	/// <summary> 表示数 </summary>
	public int Quantity { get; set; }

	/// <summary> ログインしている日数 </summary>
	public int Days { get; set; }

	/// <summary> アニメーションを有効にするか </summary>
	public bool EnableAnimation { get; set; }

	/// <summary> クリア状態 </summary>
	public LoginBonusData.ClearState Cleared { get; set; }
	#endregion


	public LoginBonusTile()
	{
		Quantity = 1;
		Days = 1;
		EnableAnimation = true;
		Cleared = LoginBonusData.ClearState.None;
	}
	/// <summary> アニメーション強制再生 </summary>
	public void StartAnimationForcely()
	{
		// The effect plays only for Clear with animation on; otherwise an empty enumerator is
		// started, and it ends at once.
		var plays_anim = this.EnableAnimation && this.Cleared == LoginBonusData.ClearState.Clear;
		StartCoroutine(plays_anim ? this.PlayClearedLater() : Enumerable.Empty<object>().GetEnumerator());
	}


	protected override void Start()
	{
		base.Start();
		foreach (var renderer in this.clearedAnimationComponent.GetComponentsInChildren<Renderer>())
		{
			// Reading material gives each renderer its own instance, so raising its queue by 4000
			// draws the cleared animation later without changing the shared material.
			renderer.material.renderQueue += 4000;
		}
	}


	protected override void CommitProperties()
	{
		// アイコンの設置
		if (this.icon != null)
		{
			// やんわりすでに読み込んでいれば設置処理をスキップ
			var already_loaded_same_icon = this.SettedIconMasterId == IconMasterId;
			if (!already_loaded_same_icon)
			{
				System.EventHandler on_load_handler = (_, __) => this.LoadedIcon = true;
				on_load_handler(this.icon, System.EventArgs.Empty);
				// Non-gem items get a normal icon; gems hide the icon and show a fixed sprite
				// instead, a different one when Days is 7.
				if(Seven.GetItemKind(IconMasterId) != GameDefine.ITEM_KIND.ITEM_KIND_GEM)
				{
					this.icon.SetIcon(IconMasterId);
				}
				else
				{
					this.icon.gameObject.SetActive(false);
					this.item_sprite_.gameObject.SetActive(true);
					if(Days != 7)
						this.item_sprite_.spriteName = "login_bonus_item_01";
					else
						this.item_sprite_.spriteName = "login_bonus_item_02";

				}
			}
		}
		this.SettedIconMasterId = IconMasterId;

		// A quantity of 0 shows as 1, and 1,500,000 shows as 999999.
		var quantity = MathHelper.Clamp(Quantity, 1, LoginBonusTile.QUANTITY_MAX);
		string[] quantity_replacement = { quantity.ToString() };
		quantityComponent.Key = "login_reward_gem";
		quantityComponent.InsertText = quantity_replacement;

		// クリア済みアイコンの表示/非表示設定
		var should_hide_cleared = this.Cleared == LoginBonusData.ClearState.AlreadyCleared;
		var immedicate_cleared = this.Cleared != LoginBonusData.ClearState.None && !this.EnableAnimation;
		// AlreadyCleared always shows the mark; any other state except None shows it at once only
		// when animation is off, because in the animated case the effect is shown instead.
		this.clearedIconComponent.SetActive(should_hide_cleared ? true : immedicate_cleared);
		if (!this.EnableAnimation)
		{
			this.clearedAnimationComponent.SetActive(false);
		}
	}
	
	private IEnumerator PlayClearedLater()
	{
		yield return new WaitForSeconds(DELAY_CLEARED_EFFECT);
		// Waits for LoadedIcon, so the effect never starts before CommitProperties has placed the
		// icon.
		yield return new WaitUntil(() => LoadedIcon);

		this.clearedAnimationComponent.SetActive(true);
		GameSystem.instance.sound_ctrl.PlaySE("se_mm_0004");
		this.clearedAnimationComponent.GetComponent<Animator>().Play("ui_exclamation_00");
	}
}
