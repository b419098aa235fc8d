/*
 * Shows the monthly login bonus as up to seven tiles over a loaded background. Once the background
 * has loaded and the object is active, the panel fades in and skipping becomes allowed.
 * Interacting finds the first tile in Clear state, zooms onto it and drops it out, then raises
 * Fadeouted, which the constructor routes to the controller's ADV. CommitProperties hides the
 * earlier tiles, moves the last tile to the week-end anchor and tilts the others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ログインボーナス（日数の表示）
/// </summary>
public sealed class MonthlyLoginBonusWindow : CommonLoginBonusWindowBase
{
	/// <summary> 一回で受け取れる上限 </summary>
	public const int TILE_MAX_QUANTITY = 7;
	const float ZOOM_RATIO = 0.4f;
	const float ZOOM_SPEED = 0.02f;
	/// <summary> 報酬演出の時間 </summary>
	const float ZOOM_TIME = 1.15f;

	public const float SIDE_ZOOM_LIMIT = 290;

	/// <summary> パネルを回転する角度 </summary>
	const float PANEL_ROTATE_ANGLE = 5.0f;
	/// <summary> 奇数番目のパネルの落差 </summary>
	const float UNDER_PANEL_DIFFERENCE = 20;

	[SerializeField]
	private MonthlyLoginBonusWindowController login_bonus_ctrl;

	public TweenAlpha fade_component;

	[SerializeField]
	private BoxCollider Interacted_collider;

	[SerializeField]
	private GameObject magnet_prefab;

	private int get_item_tiles_number;

	/// <summary>
	/// Becomes true once the background has loaded and the window is active; the controller accepts
	/// skips only after that.
	/// </summary>
	public bool skip_ready_;

	public new int Expires
	{
		get;
		set;
	}

	[SerializeField]
	private AssetBundleSprite background_asset;
	[SerializeField]
	public Transform week_end_item_position_;

	[SerializeField]
	float INTERACTION_EXPIRES = 2.5f;

	public MonthlyLoginBonusWindow()
	{
		this.Interacted += InteractedHandler;
		// Fade終了の通知を受け取ったら、次の画面へ遷移する。
		this.Fadeouted += (_, __) => GetComponent<MonthlyLoginBonusWindowController>().ADV();
	}

	private void SetBackGround()
	{
		transform.localPosition = new Vector3(0f, -24f, 0f);
		background_asset.LoadTexture("AssetBundle/BackGround/Menu/", "bg_2d_010003",
			"bg_2d_010003", false, RoadCallBack);
	}

	private void RoadCallBack()
	{
		if (Tiles.Count() > 0)
		{
			StartCoroutine(RoadCallBackCoroutine());
		}

	}

	IEnumerator RoadCallBackCoroutine()
	{
		// The timeout and fade start only after the object itself is active, which is checked once
		// per frame.
		while (!gameObject.activeSelf)
		{
			yield return null;
		}

		skip_ready_ = true;
		StartInteractionTimeout(INTERACTION_EXPIRES);
		fade_component.GetComponent<UIPanel>().enabled = true;
		fade_component.PlayForward();
		fade_component.gameObject.SetActive(true);
	}

	protected override int MaxQuantity
	{
		get { return TILE_MAX_QUANTITY; }
	}

	protected override void CommitProperties()
	{
		base.CommitProperties();

		// クリア済みのタイルは受取済のタイル
		var clearedCount = 0;
		// Every tile before the first Clear one is hidden, whatever its state; if no tile is
		// Clear, all tiles are hidden.
		foreach (var tile in Tiles.Select(t => t.GetComponent<LoginBonusTile>()))
		{
			if (tile.Cleared == LoginBonusData.ClearState.Clear)
			{
				break;
			}
			tile.gameObject.SetActive(false);
			++clearedCount;
		}

		Tiles.Last().transform.position = week_end_item_position_.position;
		Tiles.Last().transform.localScale = week_end_item_position_.localScale;
		StartCoroutine(SetPanelRotate());
	}

	IEnumerator SetPanelRotate()
	{
		// Runs one frame after the commit. Tiles 0 to 5 each tilt by a random angle from -5 to 5
		// degrees, and tiles 1, 3 and 5 drop 20 units; with seven tiles, the last one is left as
		// placed.
		yield return null;
		Vector3 add_position = Vector3.zero;
		add_position.y -= UNDER_PANEL_DIFFERENCE;
		for (var index = 0; index < TILE_MAX_QUANTITY - 1; index++)
		{
			float angle = 0;
			angle = UnityEngine.Random.Range(-PANEL_ROTATE_ANGLE, PANEL_ROTATE_ANGLE);
			Tiles.ToArray()[index].transform.Rotate(new Vector3(0, 0, angle));

			if (index % 2 != 0)
			{
				Tiles.ToArray()[index].transform.localPosition += add_position;
			}
		}
	}
	protected override void ApplyData(GameObject tile, LoginBonusData data, IEnumerable<LoginBonusData> sequence)
	{
		// Tiles other than day 7 get one magnet at the centre; day 7 gets two, at x = +50 and x =
		// -50, and its IconMasterId is raised by one before Deploy.
		if (data.Days != TILE_MAX_QUANTITY)
		{
			Transform work_magnet_ = Instantiate(magnet_prefab.transform) as Transform;
			work_magnet_.parent = tile.transform;
			work_magnet_.transform.localPosition = Vector3.zero;
			work_magnet_.transform.localScale = Vector3.one;
		}
		//７日目のタイルの時は横に並ぶように調整
		else
		{
			Vector3 coin_position = new Vector3(50, 0, 0);
			Transform work_magnet_01 = Instantiate(magnet_prefab.transform) as Transform;
			work_magnet_01.parent = tile.transform;
			work_magnet_01.transform.localPosition = coin_position;
			work_magnet_01.transform.localScale = Vector3.one;
			Transform work_magnet_02 = Instantiate(magnet_prefab.transform) as Transform;
			work_magnet_02.parent = tile.transform;
			work_magnet_02.transform.localPosition = -coin_position;
			work_magnet_02.transform.localScale = Vector3.one;
			data.IconMasterId += 1;
		}
		data.Deploy(tile.GetComponent<LoginBonusTile>());
	}

	private void InteractedHandler(object sender, EventArgs e)
	{
		get_item_tiles_number = 0;
		foreach(var tile in  Tiles.Select(t => t.GetComponent<LoginBonusTile>()))
		{		
				// Counts tiles up to the first Clear one: with states AlreadyCleared,
				// AlreadyCleared, Clear, the zoom targets index 2. With no Clear tile nothing
				// zooms, and the index ends at the tile count.
				if(tile.Cleared == LoginBonusData.ClearState.Clear)
				{
					StartZoom(get_item_tiles_number);
					break;
				}
				get_item_tiles_number++;
		}
		// 押せなくしとく
		Interacted_collider.enabled = false;
		// The collider is disabled and the handler removed, so the zoom runs only once.
		this.Interacted -= this.InteractedHandler;
	}

	private void Start()
	{
		skip_ready_ = false;
		SetBackGround();
	}

	private void StartZoom(int day)
	{
		UIGrid grid = Tiles.ToArray()[day].transform.parent.GetComponent<UIGrid>();
		Vector3 position = Vector3.zero;
		// The tile's x is the grid's x plus day cell widths, scaled by the grid. For example, grid
		// x 0, cell width 100, scale 1 and day 5 give 500, which is clamped to 290.
		position.x = grid.transform.localPosition.x + grid.cellWidth * (float)day
			* grid.transform.localScale.x;
		if (position.x >= SIDE_ZOOM_LIMIT)
		{
			position.x = SIDE_ZOOM_LIMIT;
		}
		else if (position.x <= -SIDE_ZOOM_LIMIT)
		{
			position.x = -SIDE_ZOOM_LIMIT;
		}
		StartCoroutine(ZoomCoroutine(position));
	}

	private IEnumerator ZoomCoroutine(Vector3 distance)
	{
		GameSystem.instance.sound_ctrl.PlaySE("se_mm_0004");

		MenuMoveAnimation move_anim = gameObject.AddComponent<MenuMoveAnimation>();
		// Moves the window to minus the tile's x, bringing the tile toward the centre, while
		// scaling it from 1 to 1.4; both animations use ZOOM_TIME as their speed.
		move_anim.SetParam(transform.localPosition.x, -(distance.x), 0);
		move_anim.playSpeed = ZOOM_TIME;

		move_anim.play();

		MenuScaleAnimation scale_anim = gameObject.AddComponent<MenuScaleAnimation>();

		scale_anim.SetParam(1.0f, 1.0f + (0.4f), 3);

		scale_anim.playSpeed = ZOOM_TIME;
		scale_anim.play();

		while (true)
		{
			if (move_anim.isEnd() && scale_anim.isEnd())
			{
				break;
			}
			yield return null;
		}

		// DropFadeOut only starts tweens, so Fadeouted, and with it the controller's ADV, fires
		// while the tile is still fading.
		DropFadeOut();
		this.CallFadeouted();
	}

	public void  DropFadeOut()
	{
		GameSystem.instance.sound_ctrl.PlaySE("se_mm_0005");
		var work = Tiles.ToArray()[get_item_tiles_number].GetComponent<TweenAlpha>();
		work.duration = 1.0f;
		// When the tile's reverse alpha tween ends, the controller's SetAdvTile runs; meanwhile
		// the tile also slides 100 units down.
		work.AddOnFinished(login_bonus_ctrl.SetAdvTile);
		work.PlayReverse();
		MenuMoveAnimation anim = work.gameObject.AddComponent<MenuMoveAnimation>();
		anim.SetParam(work.transform.localPosition.y, work.transform.localPosition.y -
		100f, 1);
		anim.SetSpeed(0.6f);
		anim.play();
	}
}
