/*
 * Shows one party member on the strategy screen. SetCharacter spawns the pooled character icon,
 * turns off its button, draws the HP gauge, greys the icon out at zero HP, shows the weapon's
 * attribute sprite and hides the leader mark. UpdateHP tweens the HP through VolumAnimation, whose
 * OnTween writes each value into the shared data and redraws the gauge before the stored callback
 * fires. Taps and long taps are forwarded to the public callbacks, the long tap with the character
 * data.
 */
using Common.UI;
using System;
using System.Collections;
using UnityEngine;

public class MenuStrategyCharacterIcon : MonoBehaviour
{
	public Action push_call_back_;

	public Action<StrategyCharacterData> long_tap_call_back_;

	[SerializeField]
	private Transform icon_trans_;

	[SerializeField]
	private UISprite hp_gauge_;

	[SerializeField]
	protected UISprite leader_;

	[SerializeField]
	private GameObject gray_out_;

	[SerializeField]
	private float hp_gauge_width_;

	[SerializeField]
	private VolumAnimation animation_;

	[SerializeField]
	private UISprite main_attribute_sprite;

	/// <summary>
	/// Static, so every icon tweens at the same speed.
	/// </summary>
	private static float animation_max_speed_ = 3f;

	private StrategyCharacterData data_;

	private StrategyEndHPGaugeCallBack call_back_;

	private StrategyCharacterData character_data_;

	private void Despawn()
	{
		// Clears the long-tap handler so a reused icon does not call the previous owner.
		long_tap_call_back_ = null;
	}

	public void SetCharacter(StrategyCharacterData data)
	{
		character_data_ = data;
		DataSystem data_system = GameSystem.instance.data_system;
		DictionaryCostume costumeDictionary = data_system.dictionary_data_system.GetCostumeDictionary(data.costume_.id);
		DictionaryCharacter characterDictionary = data_system.dictionary_data_system.GetCharacterDictionary(costumeDictionary.character_id_);
		Transform transform = null;
		MenuCharacterIcon menuCharacterIcon = null;
		transform = GameSystem.instance.pool_system.Spawn("Menu", icon_trans_, Vector3.zero, Quaternion.identity, null);
		transform.SetParent(base.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		menuCharacterIcon = transform.GetComponent<MenuCharacterIcon>();
		menuCharacterIcon.SetIcon(characterDictionary.id);
		transform.GetComponent<ButtonObj>().enabled = false;
		SetHPGauge(data);
		DictionaryWeapon weaponDictionary = GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary(data.weapon_.id);
		// A downed member gets an empty gauge and grey overlay, whatever SetHPGauge drew.
		if (data.now_hp_ <= 0)
		{
			gray_out_.SetActive(value: true);
			hp_gauge_.width = 0;
		}
		else
		{
			gray_out_.SetActive(value: false);
		}
		if (weaponDictionary.attribute == Attribute.Non)
		{
			main_attribute_sprite.gameObject.SetActive(value: false);
		}
		else
		{
			main_attribute_sprite.gameObject.SetActive(value: true);
			// The attribute enum's integer is padded to two digits, e.g. 3 becomes
			// "battle_elements_icon_03".
			string spriteName = "battle_elements_icon_" + ((int)weaponDictionary.attribute).ToString("D2");
			main_attribute_sprite.spriteName = spriteName;
		}
		leader_.gameObject.SetActive(value: false);
	}

	public void SetHPGauge(StrategyCharacterData data)
	{
		// Width is the full width times now/max, truncated: a 200 wide gauge at 30/120 HP gets 50;
		// at 150/120 it would get 250 and is clamped to 200.
		float hp_rate = (float)data.now_hp_ / (float)data.max_hp_;
		hp_gauge_.width = (int)(hp_gauge_width_ * hp_rate);
		if (hp_gauge_.width > (int)hp_gauge_width_)
		{
			hp_gauge_.width = (int)hp_gauge_width_;
		}
	}

	public void UpdateHP(StrategyCharacterData data, int value, BattleParam.CharacterParam param_, StrategyEndHPGaugeCallBack call_back, Transform effect)
	{
		// The callback is kept in a field, so a second UpdateHP before the first ends replaces it.
		call_back_ = call_back;
		StartCoroutine(HPGaugeAnimation(data, value, param_, effect));
	}

	/// <summary>
	/// Tweens HP from the current value to the value in param_, with buttons off and the effect, if
	/// one is given, over the gauge. Waits one second after the tween before calling back.
	/// </summary>
	private IEnumerator HPGaugeAnimation(StrategyCharacterData data, int value, BattleParam.CharacterParam param_, Transform effect)
	{
		PoolSystem system = GameSystem.instance.pool_system;
		Transform trans = null;
		data_ = data;
		animation_.OnTween = UpGauge;
		animation_.param_start_ = data.now_hp_;
		animation_.param_end_ = param_.hp_;
		animation_.playSpeed = animation_max_speed_;
		GameSystem.instance.button_system.state = ButtonState.Off;
		// The effect is optional (the shop's heal gives none); the gauge tweens without it.
		if (effect != null)
		{
			trans = system.Spawn("Menu", effect, Vector3.zero, Quaternion.identity, base.transform);
			trans.SetParent(hp_gauge_.transform);
			trans.localPosition = Vector3.zero;
			trans.localScale = Vector3.one;
			trans.gameObject.AddComponent<RenderFrontThanNGUI>();
		}
		animation_.play();
		// The first isEnd check waits until the frame after play().
		yield return null;
		while (true)
		{
			if (animation_.isEnd())
			{
				break;
			}
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		if (call_back_ != null)
		{
			call_back_();
		}
	}

	private void UpGauge(float value)
	{
		// Each tween value is truncated into data_.now_hp_, so the shared data object ends at the
		// target HP.
		data_.now_hp_ = (int)value;
		SetHPGauge(data_);
	}

	public void DownIcon()
	{
		// Greys the icon out without changing its data.
		gray_out_.SetActive(value: true);
		hp_gauge_.width = 0;
	}

	public void TapIcon()
	{
		if (push_call_back_ != null)
		{
			push_call_back_();
		}
	}

	public void LongTapIcon()
	{
		if (long_tap_call_back_ != null)
		{
			long_tap_call_back_(character_data_);
		}
	}
}
