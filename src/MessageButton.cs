/*
 * Holds the skip and log requests from the message buttons and shows or hides their body. skip and
 * log each play a sound effect and set their flag, which stays set until something writes the
 * property back.
 */
using UnityEngine;

public class MessageButton : MonoBehaviour
{
	private bool is_skip_;

	private bool is_log_;

	[SerializeField]
	private GameObject body_;

	public bool is_active
	{
		get
		{
			return this.body_.activeSelf;
		}
		set
		{
			this.body_.SetActive(value);
		}
	}

	public bool is_skip
	{
		get
		{
			return this.is_skip_;
		}
		set
		{
			this.is_skip_ = value;
		}
	}

	public bool is_log
	{
		get
		{
			return this.is_log_;
		}
		set
		{
			this.is_log_ = value;
		}
	}

	/// <summary>
	/// BalloonObj.playCoroutine polls is_skip. While it stays true, each reveal stops right after
	/// its first visible character.
	/// </summary>
	public void skip()
	{
		GameSystem game_system = GameSystem.instance;
		game_system.sound_ctrl.PlaySE("se_co_0012", false);
		this.is_skip_ = true;
	}

	public void log()
	{
		GameSystem game_system = GameSystem.instance;
		game_system.sound_ctrl.PlaySE("se_co_0013", false);
		this.is_log_ = true;
	}

	public void end()
	{
	}
}
