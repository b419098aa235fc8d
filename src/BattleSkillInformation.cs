/*
 * Wraps one SkillInformationWindow, created from window_prefab_ and parented here, and forwards
 * Open, Close, SetWindow and SetNameText to it.
 */
using UnityEngine;

/// <summary>
/// スキルインフォメーションの大枠
/// </summary>
public class BattleSkillInformation : BattleUIBase
{
	public Transform window_prefab_;

	private SkillInformationWindow skill_window_;

	private void Awake()
	{
		// The window is created in Awake, so it exists before the Start of scene objects can call
		// the forwarding methods.
		skill_window_ = GameObject.Instantiate(window_prefab_).GetComponent<SkillInformationWindow>();
		skill_window_.transform.parent = transform;
	}

	public void Close()
	{
		skill_window_.Close();
	}

	public void Open(CharacterControl character)
	{
		skill_window_.Open(character);
	}

	public void SetWindow(CharacterControl character)
	{
		skill_window_.SetWindow(character);
	}

	public void SetNameText(CharacterControl character)
	{
		skill_window_.SetNameText(character);
	}
}
