/*
 * Shows buff and debuff name labels over characters after the battle camera finishes its move.
 * SetTextSprite raises a running count and the busy flag, then starts one coroutine per label.
 * Each coroutine waits, builds the text and colors from the condition kind, spawns a label from
 * the inherited damage_pool, and shows it for two seconds. It then despawns its own label and
 * lowers the count, clearing the flag at zero. On a scene change, BuffNamelabelEnd despawns every
 * listed label at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuffNameSpriteManager : BattleDamageBase
{
	// 戦闘スプライト
	// バフとデバフの名前だけです。

	// バフ時のラベル
	[SerializeField]
	private Transform buffname_label_prefab_;

	// デバフ時のラベル
	[SerializeField]
	private Transform debuffname_label_prefab_;

	// 色々な文字を表示するための配色
	[SerializeField]
	private BuffNameTextColor color_pallet;

	// 表示位置をずらすコンポーネント
	[SerializeField]
	protected Transform adjustTransform;

	// 文字の表示中はtrueになる。表示終了でfalseになる。
	private bool buffname_text_flag_ = false;

	/// <summary>
	/// Every label currently showing; each coroutine returns its own label, and the end call
	/// despawns any that remain.
	/// </summary>
	private List<BattleUIBuffnameLabel> buffname_label_list_ = new List<BattleUIBuffnameLabel>();

	// 実行中の表示コルーチンの数
	private int buffname_display_count_ = 0;


	protected override void Start()
	{
		base.Start();
	}

	
	/// <summary>
	/// Read-only view of the flag; it turns false when the last running label coroutine finishes.
	/// </summary>
	public bool buffname_text_flag
	{
		get{return buffname_text_flag_;}
	}

	/// <summary>
	/// バフ、デバフ時の表示
	/// </summary>
	/// <param name="target">ターゲットキャラクタ</param>
	/// <param name="condition_kind">状態の種類</param>
	/// <param name="buffDebuff">バフかデバフか</param>
	/// <param name="display_delay_time">表示のディレイ</param>
	public void SetTextSprite(CharacterControl target, ConditionKind condition_kind, UsePurposeType use_purpose_type, BuffDebuffDetection buffDebuff, int ordinal_number, float display_delay_time)
	{
		// バフ、デバフ用の種類検出
		if( buffDebuff == BuffDebuffDetection.NONE )
		{
			// Returns before the count is raised, so a NONE request never touches the busy flag.
			return;
		}
		
		// 文字の表示が始まったら、trueにしてください。
		buffname_display_count_++;
		// The flag turns true here, before the coroutine's camera wait, so callers see it busy for
		// the whole delay.
		buffname_text_flag_ = true;
		
		StartCoroutine(DisplayBuffNameTextCoroutine(target, condition_kind, use_purpose_type, buffDebuff, ordinal_number, display_delay_time));
	}

	/// <summary>
	/// バフ、デバフの表示
	/// </summary>
	private IEnumerator DisplayBuffNameTextCoroutine(CharacterControl target, ConditionKind condition_kind, UsePurposeType use_purpose_type, BuffDebuffDetection buffDebuff, int ordinal_number = 0, float display_delay_time = 0.0f)
	{
		float camera_wait_time = target.GetManager.battle_main.maya_camera.GetCameraAnimTime(true) + display_delay_time;
		// The camera is held 0.25 s longer than the label waits before it appears.
		target.GetManager.battle_main.maya_camera.WaitStart(camera_wait_time + 0.25f);

		yield return new WaitForSeconds(camera_wait_time);

	    string display_text = string.Empty;
		bool debuff_flag = false;   // trueはデバフ検出
	    Color top_color = Color.white;
		Color bottom_color = Color.white;
	    string text_name_key = "condition_";
	    int condition_kind_num = (int)condition_kind;

		BuffDeBuffType buff_type = target.GetManager.battle_main.battle_system_control.condition_manager_.CheckTypeBuffDebuff(condition_kind);
		if(buff_type == BuffDeBuffType.BUFF)
		{
			// The key is the kind number padded to five digits; kind 12 gives "condition_00012".
			text_name_key += condition_kind_num.ToString("D5");
			top_color = color_pallet.AttackColor;
		}
		// タイプが無しの物は、名前が登録されていないので、こちらで全てを組み立てようと思います。
		else if(buff_type == BuffDeBuffType.NONE)
		{
			// An empty key skips the text lookup, so the text stays empty unless the guard case
			// below fills it.
			text_name_key = string.Empty;
			top_color = color_pallet.BuffAddMissColor;
			debuff_flag = false;
		}
		// デバフ
		else
		{
		    text_name_key += condition_kind_num.ToString("D5");
			top_color = color_pallet.BuffAddMissColor;
			// A debuff selects the debuff label prefab, unless the removal branch below clears the
			// flag.
			debuff_flag = true;
		}

	    if (text_name_key != string.Empty)
	    {
	        display_text = GameSystem.instance.text_manager.GetTextData("battle", text_name_key).text;
	    }

		// ガードだけはこちらで名前をセットしなければならない
		if(condition_kind == ConditionKind.kNONE)
		{
			// Only the GUARD detection gets fixed text; other detections with kNONE keep what was
			// built above.
			switch(buffDebuff)
			{
			case BuffDebuffDetection.GUARD:
				display_text = "ガード";
				break;
			}
		}
				
		// 表示
		// メッセージの構成
		// 文字を配色された場合は、カラーを変更します。
		
		if(use_purpose_type == UsePurposeType.Remove)
		{
			// 蘇生だけは別
			if(condition_kind != ConditionKind.kDEAD)
			{
				// A removal appends the suffix to the name and always uses the buff prefab, even
				// when a debuff is removed.
				display_text += "解除";
				debuff_flag = false;
				bottom_color = color_pallet.BuffRemoveColor;
			}
			else
			{
				// 蘇生専用の名前に変更
				display_text = GameSystem.instance.text_manager.GetTextData("battle", "condition_resuscitation").text;
				debuff_flag = false;
				bottom_color = color_pallet.HealingColor;
			}
		}
		
		
	    BattleUIBuffnameLabel target_buff_name_label = null;
	    
		Transform prefab = null;
		// バフ
		if( debuff_flag == false )
		{
			prefab = this.buffname_label_prefab_;
		}
		// デバフ
		else
		{
			prefab = this.debuffname_label_prefab_;
		}
		
		// Labels come from the pool shared through the base class and must go back to it with
		// Despawn.
		Transform hit_label = this.damage_pool.Spawn(prefab);
		target_buff_name_label = hit_label.GetComponent<BattleUIBuffnameLabel>();
		buffname_label_list_.Add(target_buff_name_label);
		
		// 表示位置調整
		hit_label.parent = this.adjustTransform;
		// Setting parent keeps the world transform, so the local scale is reset to keep label size
		// the same under adjustTransform.
		hit_label.localScale = Vector3.one;
		
		target_buff_name_label.main_ = this.main;
		// Stacks labels downward by ordinal; ordinal 2 shifts the label 60 units down.
		target_buff_name_label.add_pos_offset = Vector3.up * (float)ordinal_number * -30.0f;
	    target_buff_name_label.SetTarget(target.tf_HpGauge_);
		target_buff_name_label.target_buff_name_sprite.Text = display_text;
		target_buff_name_label.target_buff_name_sprite.setColor(top_color, bottom_color);
		target_buff_name_label.target_buff_name_sprite.SetScale(1.0f, 1.2f);
		target_buff_name_label.target_buff_name_sprite.reset();
		target_buff_name_label.target_buff_name_sprite.play();
		
		yield return new WaitForSeconds (2.0f);
		
		// 文字の表示が終わったらfalseにしてください。
		if (buffname_label_list_.Remove(target_buff_name_label))
		{
			// Despawns only if the label is still listed, because BuffNamelabelEnd may already
			// have despawned it and cleared the list.
			damage_pool.Despawn(hit_label);
		}
		// Clamped at zero because BuffNamelabelEnd resets the count while coroutines may still be
		// running.
		buffname_display_count_ = Mathf.Max(0, buffname_display_count_ - 1);
		if (buffname_display_count_ == 0)
		{
			buffname_text_flag_ = false;
		}
	}

	/// <summary>
	/// バフ、デバフの表示終了
	/// </summary>
	private void BuffNamelabelEnd()
	{
	    // Running coroutines are not stopped here; any still waiting will spawn their labels later
	    // and count down from zero, held there by the clamp.
	    buffname_text_flag_ = false;
	    buffname_display_count_ = 0;

        // ラベルの削除
	    foreach (BattleUIBuffnameLabel buff_name_label in buffname_label_list_)
	    {
	        damage_pool.Despawn(buff_name_label.transform);
	    }
	    
	    buffname_label_list_.Clear();
	}
	
	/// <summary>
	/// Returns true for the listed kinds and false for every other kind, including kNONE.
	/// </summary>
	private bool BuffCheck(ConditionKind condition_kind)
	{
		bool result = false;

		switch (condition_kind) {
		case ConditionKind.kDEFENSE_DAMAGE_INVALID:
		case ConditionKind.kSHIELD:
		case ConditionKind.kGUARD_ALWAYS:
		case ConditionKind.kGUTS:
		case ConditionKind.kAUTO_HEALING:
		case ConditionKind.kREVIVAL_RESERVE:
		case ConditionKind.kATTACK_UP:
		case ConditionKind.kDEFENSE_UP:
		case ConditionKind.kSPEED_UP:
		case ConditionKind.kCRITICAL_RATE_UP:
		case ConditionKind.kCRITICAL_POWER_UP:
		case ConditionKind.kATTACK_DAMAGE_UP:
		case ConditionKind.kDEFENSE_DAMAGE_DOWN:
		case ConditionKind.kDEFENSE_CRITICAL_RATE_DOWN:
		case ConditionKind.kDEBUFF_INVALID:
			result = true;
			break;

		default:
			break;
		}

		return result;
	}

	public override void OnSceneChange()
	{
		BuffNamelabelEnd();
	}
}
