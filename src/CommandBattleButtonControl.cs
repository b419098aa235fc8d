/*
 * Skill command button whose labels and icon are filled by SetButton. OnEntor, Select, Cancel and
 * SetTargetColor only set a target color and scale; LateUpdate eases the sprites toward those
 * targets each frame. A tap is forwarded to ontap_.
 */
using UnityEngine;

public class CommandBattleButtonControl : MonoBehaviour
{
	public int wrap_index;
	// このコンポーネントが付けられたGameObjectのtransformのcache
	public Transform cached_transform_ { get; private set;}
    // 選択時にサイズを変えるStatusWindow
	[SerializeField]
	private UISprite	window_sprite_;
    // 選択時に色を変えるSprite
	[SerializeField]
	private UISprite	color_sprite_;
	[SerializeField]
	private UILabel		slot_num		;
	[SerializeField]
	private UILabel		skill_name		;
	[SerializeField]
	private UILabel		skill_level_	;
	[SerializeField]
	private UILabel		skill_use		;
    // 技データ
	private MotionParamClass	skill_param_	;
	// 技アイコン表示
	[SerializeField]
	private UITexture	skill_icon_texture_;
	// 詳細情報も同時に表示する
	public GetHoveredObject hoverd_anchor_ ;
	
	// ボタンの当たり判定
	[SerializeField]
	private BoxCollider			collider_		;
	
	public System.Action<GameObject> ontap_;
	// 技選択時に行うアニメーション
	[SerializeField]
	private ScaleAnimation		select_color_scale_	;
	// 選択したときの色
	[SerializeField]
	private Color		select_color_		= Color.clear;
	private Color		target_color_		= Color.clear;
	private float		target_scale_		= 0.8f;
	/// <summary>
	/// Per-frame step for each color channel; 0.25 reaches any target within four frames, while
	/// OnEntor's 0.01 stretches a fade to up to 100 frames until SetButton restores 0.25.
	/// </summary>
	private float		alpha_speed_		= 0.25f;
	public MotionParamClass param{ get { return skill_param_; } }
	public int button_index;
	//触ったら実行
	public void OnEntor ()
	{
		// Flashes the color sprite white, then lets LateUpdate fade its alpha to zero slowly.
		color_sprite_.color = Color.white;
		target_color_ = Color.white;
		alpha_speed_ = 0.01f;
		target_color_.a = 0.0f;
		select_color_scale_.reset();
		select_color_scale_.play ();
	}
	
	//ボタンが押されたときの実行
	void OnTap ()
	{
		// ontap_ is invoked directly, so it must be assigned before the collider can be tapped.
		ontap_(gameObject);
	}

	public void ButtonDisable()
	{
		collider_.enabled = false;
	}
	public void ButtonEnable()
	{
		collider_.enabled = true;
	}

	// ボタンの表示
	public bool SetButton (MotionParamClass param,CharacterControl character_control,Texture texture)
	{
		alpha_speed_ = 0.25f;
		SetTargetColor (false);
		// 表示を通常に戻す
		skill_param_ = param;
		color_sprite_.transform.localScale = Vector3.one;
		window_sprite_.color = Color.white;
		// A null skill clears only the name; the wait, level and slot labels keep earlier values.
		if (skill_param_ == null) {
			skill_name.text = string.Empty;
		} else {
			// 表示に値を代入
			int wait_time = character_control.GetManager.battle_main.battle_system_control.time_line_controller.GetSkillWaitTime (character_control, skill_param_.SkillWaitTime);
			
			// A wait of zero or less is shown as 100.
			if (wait_time <= 0) {
				wait_time = 100;
			}
			skill_use.text = wait_time.ToString ();
			skill_name.text = skill_param_.SkillName;
			skill_level_.text = "Lv" + skill_param_.skill_lvup_param.level;
			// Moves the level label 25 units right per name character; a four-character name gives
			// x = 75.
			skill_level_.transform.localPosition = new Vector3(-25.0f + skill_param_.SkillName.Length * 25.0f,0.0f,0.0f);
		}
		if (texture != null) {
			//アイコンの表示
			skill_icon_texture_.mainTexture = texture;
			skill_icon_texture_.color = Color.white;
			skill_icon_texture_.enabled = true;
		} else {
			skill_icon_texture_.enabled = false;
		}
		// The slot number is shown one-based, so index 0 displays "1".
		slot_num.text = (button_index + 1).ToString ();
		skill_name.color = Color.black;
		return true;
	}
	
	public void Cancel() {
		select_color_scale_.reset ();
		select_color_scale_.play ();
		target_color_.a = 0.0f;
	}

	// 選んだよ
	public void Select(bool active) {
		if (active) {
			target_scale_ = 1.0f;
		} else {
			// Unselected buttons shrink toward 0.75; the starting target is 0.8.
			target_scale_ = 0.75f;
		}
		SetTargetColor(active);
	}
	
	public void SetTargetColor(Color target_color) {
		target_color_ = target_color;
	}
	
	private void SetTargetColor(bool active) {
		select_color_scale_.reset();
		if(active) {
			target_color_ = select_color_;
		} else {
			target_color_ = Color.gray;
			// Unselected buttons fade toward gray at half alpha.
			target_color_.a = 0.5f;
		}
	}
	
	private void LateUpdate() {
		float scale = window_sprite_.transform.localScale.x;
		// Moves 0.05 per frame, not per second, so going from 0.75 to 1.0 takes five frames.
		scale = Mathf.MoveTowards(scale, target_scale_, 0.05f);
		window_sprite_.transform.localScale = Vector3.one * scale;
		Color temp_color = color_sprite_.color;
		temp_color.r = Mathf.MoveTowards(temp_color.r, target_color_.r, alpha_speed_);
		temp_color.g = Mathf.MoveTowards(temp_color.g, target_color_.g, alpha_speed_);
		temp_color.b = Mathf.MoveTowards(temp_color.b, target_color_.b, alpha_speed_);
		temp_color.a = Mathf.MoveTowards(temp_color.a, target_color_.a, alpha_speed_);
		
		color_sprite_.color = temp_color;
	}

	public void WaitTimeRender (bool render)
	{
		skill_use.gameObject.SetActive(render);
	}
	void Awake() {
		// Stays null until Awake runs.
		cached_transform_ = transform;
	}
	void OnDestroy ()
	{
		if (skill_icon_texture_ != null) {
			skill_icon_texture_.mainTexture = null;
		}
	}
}
