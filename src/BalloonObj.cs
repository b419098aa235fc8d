/*
 * Shows one speech balloon: it loads a text asset into a message, picks the sprite, label width
 * and flip from numeric codes, scales the body in and out, and reveals the message one visible
 * character every 0.02 seconds. load, open, play and close each stop their own earlier coroutine
 * before starting a new one, so at most one of each kind runs at a time. open, play and close all
 * drive the single is_end_ flag, so is_end only reports on whichever of them last started. Input
 * reaches the reveal through push and through the MessageButton passed to play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BalloonObj : MonoBehaviour
{
	/// <summary>
	/// Set by push and consumed by playCoroutine. It is not cleared when play starts, so a push
	/// left from earlier reveals the whole message at the first visible character.
	/// </summary>
	private bool is_push_;

	private bool is_load_;

	private bool is_end_;

	private bool is_skip_;

	private bool is_pause_;

	private bool is_auto_;

	[SerializeField]
	private GameObject body_;

	[SerializeField]
	private GameObject base_;

	[SerializeField]
	private UISprite sprite_;

	[SerializeField]
	private UILabel label_message_;

	[SerializeField]
	private ScaleAnimation scale_anime_;

	private string message_data_ = string.Empty;

	/// <summary>
	/// These hold the running coroutines so that a restart or end can stop them. Each coroutine
	/// clears its own field when it completes, except closeCoroutine when the body was already
	/// hidden.
	/// </summary>
	private IEnumerator loadEnumerator_;

	private IEnumerator openEnumerator_;

	private IEnumerator playEnumerator_;

	private IEnumerator closeEnumerator_;

	/// <summary>
	/// Seconds that playCoroutine waits before advancing on its own while is_auto_ is set.
	/// </summary>
	private float wait_;

	/// <summary>
	/// These are the raw codes last passed to type and flip. An unknown type code gets type 1's
	/// sprite and offset index 0.
	/// </summary>
	private int type_;

	private int flip_;

	/// <summary>
	/// Set by play. playCoroutine polls its is_skip, so play must be given a non-null button.
	/// </summary>
	private MessageButton button_;

	public bool is_load
	{
		get
		{
			return this.is_load_;
		}
	}

	public bool is_end
	{
		get
		{
			return this.is_end_;
		}
	}

	public bool is_skip
	{
		get
		{
			return this.is_skip_;
		}
	}

	public bool is_pause
	{
		get
		{
			return this.is_pause_;
		}
		set
		{
			this.is_pause_ = value;
		}
	}

	public bool is_auto
	{
		get
		{
			return this.is_auto_;
		}
		set
		{
			this.is_auto_ = value;
		}
	}

	public float wait
	{
		get
		{
			return this.wait_;
		}
		set
		{
			this.wait_ = value;
		}
	}

	/// <summary>
	/// Characters from '[' to ']' are passed over with no delay. For each other character, the
	/// label shows the message up to that character plus FillText padding, then waits 0.02 seconds.
	/// Example: for "[000000]Hi", indices 0 to 7 are skipped, index 8 shows "[000000]H" plus one
	/// full-width space, and index 9 shows the whole string.
	/// </summary>
	private IEnumerator playCoroutine()
	{
		this.is_end_ = false;
		this.label_message_.text = string.Empty;
		bool is_tag = false;
		for (int i = 0; i < this.message_data_.Length; i++)
		{
			bool is_color = this.IsTextTag(string.Empty + this.message_data_[i], is_tag);
			// This is true on the opening bracket, inside a tag and on the closing bracket, where
			// the state flips back. So every tag character takes this branch and is never shown on
			// its own.
			if (is_color != is_tag || is_color)
			{
				is_tag = is_color;
			}
			else
			{
				this.label_message_.text = this.FillText(this.message_data_.Substring(0, i + 1), this.message_data_, i, false);
				// A push during the reveal shows the full message at once and goes straight to the
				// wait loop.
				if (this.is_push_)
				{
					this.is_push_ = false;
					this.label_message_.text = this.message_data_;
					break;
				}
				while (this.is_pause_)
				{
					yield return null;
				}
				// Skip ends the coroutine here and leaves the text partly revealed.
				if (this.button_.is_skip)
				{
					this.is_end_ = true;
					this.playEnumerator_ = null;
					yield break;
				}
				yield return new WaitForSeconds(0.02f);
			}
		}
		// Drop the push that may have completed the reveal, so that the same push does not also
		// advance.
		this.is_push_ = false;
		// Advances on the next push. With is_auto_ set, it instead waits wait_ seconds and
		// advances even without a push.
		while (true)
		{
			bool is_next = false;
			if (this.is_push_)
			{
				this.is_push_ = false;
				is_next = true;
			}
			if (this.is_auto_)
			{
				yield return new WaitForSeconds(this.wait_);
				is_next = true;
			}
			if (is_next)
			{
				break;
			}
			if (this.button_.is_skip)
			{
				this.is_end_ = true;
				this.playEnumerator_ = null;
				yield break;
			}
			yield return null;
		}
		this.is_end_ = true;
		this.playEnumerator_ = null;
		yield break;
	}

	/// <summary>
	/// Shows the body with an empty label, then plays the scale animation from its start and
	/// finishes when the animation ends.
	/// </summary>
	private IEnumerator openCoroutine()
	{
		this.is_end_ = false;
		this.body_.SetActive(true);
		this.label_message_.text = string.Empty;
		this.scale_anime_.reset();
		this.scale_anime_.play();
		while (!this.scale_anime_.isEnd())
		{
			yield return null;
		}
		this.openEnumerator_ = null;
		this.is_end_ = true;
		yield break;
	}

	private IEnumerator closeCoroutine()
	{
		this.is_end_ = false;
		// Closing a body that is already hidden finishes at once, without animating.
		if (!this.body_.activeSelf)
		{
			this.is_end_ = true;
			yield break;
		}
		this.scale_anime_.reverse();
		while (!this.scale_anime_.isEnd())
		{
			yield return null;
		}
		this.body_.SetActive(false);
		this.closeEnumerator_ = null;
		this.is_end_ = true;
		yield break;
	}

	/// <summary>
	/// Asks the shared loader for in_file_name plus ".txt" under in_file_path. It waits until
	/// loadText marks the request done, and is_load_ stays false until then.
	/// </summary>
	private IEnumerator loadCoroutine(string in_file_path, string in_file_name)
	{
		this.is_load_ = false;
		GameSystem game_system = GameSystem.instance;
		AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData
		{
			path = in_file_path,
			name = in_file_name + ".txt",
			is_platform = false,
			callback = new Action<AssetsDataLoad.AssetsData>(this.loadText)
		};
		base.StartCoroutine(game_system.assets_data_load.loadText(data));
		while (!data.is_end)
		{
			yield return null;
		}
		this.loadEnumerator_ = null;
		this.is_load_ = true;
		yield return null;
		yield break;
	}

	/// <summary>
	/// This is the loader callback. It stores the text first, then sets is_end, which releases the
	/// wait in loadCoroutine.
	/// </summary>
	public void loadText(AssetsDataLoad.AssetsData in_data)
	{
		this.setMessage(in_data.text);
		in_data.is_end = true;
	}

	/// <summary>
	/// This callback marks the balloon loaded directly, with no coroutine waiting on it.
	/// </summary>
	public void loadEnd(AssetsDataLoad.AssetsParam param)
	{
		this.setMessage(param.text);
		this.is_load_ = true;
	}

	public void load(string in_file_path, string in_file_name)
	{
		if (this.loadEnumerator_ != null)
		{
			base.StopCoroutine(this.loadEnumerator_);
			this.loadEnumerator_ = null;
		}
		this.loadEnumerator_ = this.loadCoroutine(in_file_path, in_file_name);
		base.StartCoroutine(this.loadEnumerator_);
	}

	/// <summary>
	/// The message always starts with a bracketed tag, which playCoroutine passes over before the
	/// first visible character.
	/// </summary>
	public void setMessage(string in_message)
	{
		this.message_data_ = "[000000]" + in_message;
	}

	/// <summary>
	/// Codes 1, 11 and 21 give a 700-wide label, 2, 12 and 22 give 550, and 3, 13 and 23 give 400,
	/// each with its own sprite. Any other code falls back to type 1's sprite and width.
	/// </summary>
	public void type(int in_type)
	{
		if (in_type == 1)
		{
			this.sprite_.spriteName = "adv_balloon_01";
			this.label_message_.width = 700;
		}
		else if (in_type == 11)
		{
			this.sprite_.spriteName = "adv_balloon_11";
			this.label_message_.width = 700;
		}
		else if (in_type == 21)
		{
			this.sprite_.spriteName = "adv_balloon_21";
			this.label_message_.width = 700;
		}
		else if (in_type == 2)
		{
			this.sprite_.spriteName = "adv_balloon_02";
			this.label_message_.width = 550;
		}
		else if (in_type == 12)
		{
			this.sprite_.spriteName = "adv_balloon_12";
			this.label_message_.width = 550;
		}
		else if (in_type == 22)
		{
			this.sprite_.spriteName = "adv_balloon_22";
			this.label_message_.width = 550;
		}
		else if (in_type == 3)
		{
			this.sprite_.spriteName = "adv_balloon_03";
			this.label_message_.width = 400;
		}
		else if (in_type == 13)
		{
			this.sprite_.spriteName = "adv_balloon_13";
			this.label_message_.width = 400;
		}
		else if (in_type == 23)
		{
			this.sprite_.spriteName = "adv_balloon_23";
			this.label_message_.width = 400;
		}
		else
		{
			this.sprite_.spriteName = "adv_balloon_01";
			this.label_message_.width = 700;
		}
		this.sprite_.MakePixelPerfect();
		this.type_ = in_type;
	}

	/// <summary>
	/// 0 means no flip, 1 horizontal and 2 vertical. Every other value flips both ways.
	/// </summary>
	public void flip(int in_flip)
	{
		if (in_flip == 0)
		{
			this.sprite_.flip = UIBasicSprite.Flip.Nothing;
		}
		else if (in_flip == 1)
		{
			this.sprite_.flip = UIBasicSprite.Flip.Horizontally;
		}
		else if (in_flip == 2)
		{
			this.sprite_.flip = UIBasicSprite.Flip.Vertically;
		}
		else
		{
			this.sprite_.flip = UIBasicSprite.Flip.Both;
		}
		this.flip_ = in_flip;
	}

	/// <summary>
	/// Sets the label's local x to 15, 177 or 277. The larger offsets apply only when the flip code
	/// is neither 0 nor 2 and the type is in the 2 or 3 family. Example: flip 1 with type 13 gives
	/// index 2 and x 277, while flip 2 with type 13 stays at 15.
	/// </summary>
	public void message_pos()
	{
		List<Vector3> list = new List<Vector3>
		{
			new Vector3(15f, 0f, 0f),
			new Vector3(177f, 0f, 0f),
			new Vector3(277f, 0f, 0f)
		};
		int index = 0;
		if (this.flip_ == 0)
		{
		}
		else if (this.flip_ == 1)
		{
			if (this.type_ == 3 || this.type_ == 13 || this.type_ == 23)
			{
				index = 2;
			}
			if (this.type_ == 2 || this.type_ == 12 || this.type_ == 22)
			{
				index = 1;
			}
		}
		else if (this.flip_ == 2)
		{
		}
		else
		{
			this.sprite_.flip = UIBasicSprite.Flip.Both;
			if (this.type_ == 3 || this.type_ == 13 || this.type_ == 23)
			{
				index = 2;
			}
			if (this.type_ == 2 || this.type_ == 12 || this.type_ == 22)
			{
				index = 1;
			}
		}
		this.label_message_.gameObject.transform.localPosition = list[index];
	}

	/// <summary>
	/// Chooses among 0, 132 and 232 the same way as message_pos. The offset is added to base_'s
	/// current position, so every call shifts it again.
	/// </summary>
	public void sprite_pos()
	{
		List<Vector3> list = new List<Vector3>
		{
			new Vector3(0f, 0f, 0f),
			new Vector3(132f, 0f, 0f),
			new Vector3(232f, 0f, 0f)
		};
		int index = 0;
		if (this.flip_ == 0)
		{
		}
		else if (this.flip_ == 1)
		{
			if (this.type_ == 3 || this.type_ == 13 || this.type_ == 23)
			{
				index = 2;
			}
			if (this.type_ == 2 || this.type_ == 12 || this.type_ == 22)
			{
				index = 1;
			}
		}
		else if (this.flip_ == 2)
		{
		}
		else
		{
			this.sprite_.flip = UIBasicSprite.Flip.Both;
			if (this.type_ == 3 || this.type_ == 13 || this.type_ == 23)
			{
				index = 2;
			}
			if (this.type_ == 2 || this.type_ == 12 || this.type_ == 22)
			{
				index = 1;
			}
		}
		this.base_.transform.localPosition += list[index];
	}

	/// <summary>
	/// Type and flip are applied before the animation starts. The method returns true in every
	/// case.
	/// </summary>
	public bool open(int in_type, int in_flip)
	{
		bool result = false;
		this.type(in_type);
		this.flip(in_flip);
		if (this.openEnumerator_ != null)
		{
			base.StopCoroutine(this.openEnumerator_);
			this.openEnumerator_ = null;
		}
		this.openEnumerator_ = this.openCoroutine();
		base.StartCoroutine(this.openEnumerator_);
		result = true;
		return result;
	}

	public bool close()
	{
		bool result = false;
		if (this.closeEnumerator_ != null)
		{
			base.StopCoroutine(this.closeEnumerator_);
			this.closeEnumerator_ = null;
		}
		this.closeEnumerator_ = this.closeCoroutine();
		base.StartCoroutine(this.closeEnumerator_);
		result = true;
		return result;
	}

	public bool play(MessageButton in_button)
	{
		bool result = false;
		this.button_ = in_button;
		if (this.playEnumerator_ != null)
		{
			base.StopCoroutine(this.playEnumerator_);
			this.playEnumerator_ = null;
		}
		this.playEnumerator_ = this.playCoroutine();
		base.StartCoroutine(this.playEnumerator_);
		result = true;
		return result;
	}

	/// <summary>
	/// The absolute position must be set first, so that sprite_pos adds its offset exactly once.
	/// </summary>
	public void setPos(Vector3 in_pos)
	{
		this.base_.transform.localPosition = in_pos;
		this.sprite_pos();
	}

	/// <summary>
	/// Sets world-space rotation, not rotation relative to the parent.
	/// </summary>
	public void setRot(Vector3 in_rot)
	{
		this.base_.transform.eulerAngles = in_rot;
	}

	public void init()
	{
	}

	public void reset()
	{
		this.body_.SetActive(true);
		this.label_message_.text = string.Empty;
		this.scale_anime_.reset();
	}

	/// <summary>
	/// Stops all four coroutines and leaves the body hidden, with an empty label and a rewound
	/// animation. is_end and is_load keep their last values.
	/// </summary>
	public void end()
	{
		if (this.loadEnumerator_ != null)
		{
			base.StopCoroutine(this.loadEnumerator_);
			this.loadEnumerator_ = null;
		}
		if (this.openEnumerator_ != null)
		{
			base.StopCoroutine(this.openEnumerator_);
			this.openEnumerator_ = null;
		}
		if (this.playEnumerator_ != null)
		{
			base.StopCoroutine(this.playEnumerator_);
			this.playEnumerator_ = null;
		}
		if (this.closeEnumerator_ != null)
		{
			base.StopCoroutine(this.closeEnumerator_);
			this.closeEnumerator_ = null;
		}
		this.reset();
		this.body_.SetActive(false);
	}

	public void push()
	{
		this.is_push_ = true;
	}

	/// <summary>
	/// Returns the inside-tag state after one character: '[' starts a tag, ']' ends it, and any
	/// other character keeps in_tag. Example: for "[a]" starting with in_tag false, the results are
	/// true, true, false.
	/// </summary>
	public bool IsTextTag(string in_text, bool in_tag)
	{
		bool result = false;
		if (in_tag)
		{
			result = true;
		}
		if (in_text == "[")
		{
			result = true;
		}
		if (in_text == "]")
		{
			result = false;
		}
		return result;
	}

	public string FillText(string in_text, string in_org, int in_index, bool is_set)
	{
		bool in_tag = false;
		for (int i = in_index + 1; i < in_org.Length; i++)
		{
			string character = string.Empty + in_org[i];
			bool is_tag = this.IsTextTag(character, in_tag);
			if (is_tag != in_tag || is_tag)
			{
				in_tag = is_tag;
			}
			else if (character == "\n")
			{
				in_text += "\n";
			}
			else if (character == "\r")
			{
				continue;
			}
			else if (is_set)
			{
				in_text += character;
			}
			else
			{
				in_text += "　";
			}
		}
		return in_text;
	}
}
