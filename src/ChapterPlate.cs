/// <summary>
/// Shows one chapter button on the mission menu. SetData fills the title, the lock cover, a status
/// marker and a list of boosts for the chapter's sections, then starts FlashBoost, which cycles the
/// boost names on a label. The sprite paths depend on the mission kind read from the MissionMain
/// that SetData stores, so SetPath and ChangeSprite need SetData to have run first. OnDisable stops
/// the flash and OnEnable restarts it from the first boost.
/// </summary>
public class ChapterPlate : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Receives mission_type, mission_story and chapter_id, in that order, when the plate is
	/// tapped.
	/// </summary>
	public System.Action<int, int, int> callBack_tap;
	[UnityEngine.HideInInspector]
	public int chapter_id;
	public int mission_type;
	public int mission_story;
	/// <summary>
	/// Set to -1 by SetData and InitPlate, and set to 0 only when a section has a release status of
	/// 0.
	/// </summary>
	private int status_index_;
	[UnityEngine.SerializeField]
	private UISprite chapter_sprite_;
	[UnityEngine.SerializeField]
	private System.Collections.Generic.List<string> chapter_sprite_path_;
	[UnityEngine.SerializeField]
	private System.Collections.Generic.List<string> event_sprite_path_;
	[UnityEngine.SerializeField]
	private System.Collections.Generic.List<UnityEngine.BoxCollider> all_collider_ = new System.Collections.Generic.List<UnityEngine.BoxCollider>();
	[UnityEngine.SerializeField]
	private ButtonState button_state_ = ButtonState.Normal;
	[UnityEngine.SerializeField]
	private UILabel chapter_label_;
	[UnityEngine.SerializeField]
	private System.Collections.Generic.List<UnityEngine.GameObject> status_list_;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject close_sprite_;
	/// <summary>
	/// Working copy of either the chapter or the event sprite paths; index 0 is the pushed sprite
	/// and index 1 the other state.
	/// </summary>
	private System.Collections.Generic.List<string> sprite_path_ = new System.Collections.Generic.List<string>();
	private MissionMain main_;
	[UnityEngine.SerializeField]
	private UILabel boost_label_;
	[UnityEngine.SerializeField]
	private MenuAlphaAnimationLabel alpha_animation_;
	/// <summary>
	/// Kept after OnDisable stops it, so OnEnable knows a flash was running and can start a fresh
	/// one.
	/// </summary>
	private ManagedCoroutine boost_coroutine_;
	/// <summary>
	/// Boosts whose target id matches a section of this chapter. A boost is added once per matching
	/// section, so it can appear more than once.
	/// </summary>
	private System.Collections.Generic.List<WebClient.Struct.BoostData> boost_list_ = new System.Collections.Generic.List<WebClient.Struct.BoostData>();

	public int status_index { get { return this.status_index_; } }

	private void Start()
	{
		if (this.sprite_path_.Count == 0)
		{
			this.SetPath();
		}
	}

	private void OnEnable()
	{
		if (this.boost_coroutine_ != null)
		{
			this.boost_coroutine_ = GameSystem.instance.coroutine_manager.Run(this.FlashBoost());
		}
	}

	private void OnDisable()
	{
		if (this.boost_coroutine_ != null)
		{
			this.boost_label_.text = string.Empty;

			GameSystem.instance.coroutine_manager.Stop(this.boost_coroutine_);
		}
	}

	private void SetPath()
	{
		this.sprite_path_.Clear();

		// Kinds 1, 5 and 6 are the kinds that SetData maps to difficulty 0, 1 and 2; any other
		// kind uses the event sprites.
		if (this.main_.select_mission_kind == 1 || this.main_.select_mission_kind == 5 || this.main_.select_mission_kind == 6)
		{
			foreach (string path in this.chapter_sprite_path_)
			{
				this.sprite_path_.Add(path);
			}
		}
		else
		{
			foreach (string path in this.event_sprite_path_)
			{
				this.sprite_path_.Add(path);
			}
		}
	}

	public void SetData(System.Collections.Generic.List<WebClient.Struct.ReleaseStatus> mission_status, DictionaryChapterData chapter, int resource_id, MissionMain main)
	{
		if (this.main_ == null)
		{
			this.main_ = main;
		}

		this.SetPath();

		// Stopped before boost_list_ is rebuilt, so the running flash does not read the list while
		// it changes.
		if (this.boost_coroutine_ != null)
		{
			GameSystem.instance.coroutine_manager.Stop(this.boost_coroutine_);
		}

		System.Collections.Generic.List<WebClient.Struct.BoostData> total_boost_list = new System.Collections.Generic.List<WebClient.Struct.BoostData>();

		bool[] mission_flags = new bool[4];

		this.close_sprite_.SetActive(true);

		foreach (UnityEngine.GameObject status in this.status_list_)
		{
			status.SetActive(false);
		}

		this.chapter_label_.text = chapter.title;

		this.status_index_ = -1;

		// Third character of the resource id, e.g. 12345 gives "3"; the id needs at least three
		// digits.
		string area_id = resource_id.ToString().Substring(2, 1);

		string boost_area_id = string.Empty;

		total_boost_list = GameSystem.instance.data_system.mission_system.GetKindBoost(area_id);

		this.boost_list_.Clear();
		
		DictionarySectionArray section_data_array = new DictionarySectionArray();

		switch (this.main_.select_mission_kind)
		{
		case 1:
			section_data_array = chapter.difficulty[0];
			break;
		case 5:
			section_data_array = chapter.difficulty[1];
			break;
		case 6:
			section_data_array = chapter.difficulty[2];
			break;
		}

		foreach (DictionarySectionData section_data in section_data_array.secsion_list)
		{
			foreach (WebClient.Struct.ReleaseStatus mission_status_data in mission_status)
			{
				if (section_data.mission_id == mission_status_data.released_id)
				{
					this.close_sprite_.SetActive(false);

					// Statuses outside 0 to 3 are ignored; only status 0 sets status_index_.
					if (mission_status_data.status == 0)
					{
						mission_flags[0] = true;
                        this.status_index_ = mission_status_data.status;

					}
					else if (mission_status_data.status == 1)
					{
						mission_flags[1] = true;
					}
					else if (mission_status_data.status == 2)
					{
						mission_flags[2] = true;
					}
					else if (mission_status_data.status == 3)
					{
						mission_flags[3] = true;
					}
				}
			}

			foreach (WebClient.Struct.BoostData boost_list in total_boost_list)
			{
				boost_area_id = boost_list.target_id.ToString();

				// Target ids of 3, 5 or 7 digits are compared with the same-length prefix of the
				// mission id, e.g. target 12345 matches mission 1234501; other lengths never
				// match.
				switch (boost_area_id.Length)
				{
				case 3:
					if (boost_area_id == section_data.mission_id.ToString().Substring(0, 3))
					{
						this.boost_list_.Add(boost_list);
					}
					break;
				case 5:
					if (boost_area_id == section_data.mission_id.ToString().Substring(0, 5))
					{
						this.boost_list_.Add(boost_list);
					}
					break;
				case 7:
					if (boost_area_id == section_data.mission_id.ToString().Substring(0, 7))
					{
						this.boost_list_.Add(boost_list);
					}
					break;
				}
			}
		}

		// Only the first marker is used, and it is shown for status 0 or 1.
		if (mission_flags[0] || mission_flags[1])
		{
			this.status_list_[0].SetActive(true);
		}

        // Started even with no boosts; in that case FlashBoost just clears the label.
        this.boost_coroutine_ = GameSystem.instance.coroutine_manager.Run(this.FlashBoost());
	}

	public void ChangeSprite(string status)
	{
		if (this.sprite_path_.Count == 0)
		{
			this.SetPath();
		}

		// Any value other than "Push" selects the second path, so sprite_path_ needs at least two
		// entries.
		if (status == "Push")
		{
			this.chapter_sprite_.spriteName = this.sprite_path_[0];
		}
		else
		{
			this.chapter_sprite_.spriteName = this.sprite_path_[1];
		}
	}

	public void OnPush()
	{
		// The sound and the callback run only when the button system accepts this plate's button
		// state.
		if (GameSystem.instance.button_system.isButtonState(this.button_state_))
		{
			GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);

			this.callBack_tap.Invoke(this.mission_type, this.mission_story, this.chapter_id);
		}
	}

	public void ChangeColliderEnabled(bool flag)
	{
		foreach (UnityEngine.BoxCollider collider in this.all_collider_)
		{
			collider.enabled = flag;
		}
	}

	public void InitPlate()
	{
		this.chapter_label_.text = string.Empty;

		this.status_index_ = -1;

		this.chapter_id = -1;

		this.mission_story = -1;

		if (this.status_list_.Count > 0)
		{
			foreach (UnityEngine.GameObject status in this.status_list_)
			{
				status.SetActive(false);
			}
		}
	}

	private System.Collections.IEnumerator FlashBoost()
	{
		int count = 0;

		string boost_text = string.Empty;

		TextManager text_manager = GameSystem.instance.text_manager;

		bool stop = false;

		if (this.boost_list_.Count != 0)
		{
			this.boost_label_.alpha = 1.0f;

			this.alpha_animation_.reset();

			// stop is never set, so when boosts are present this loop runs until the coroutine
			// manager stops it.
			while (!stop)
			{
				boost_text = "boost_type_";

				// The text key is boost_type_ plus the type, e.g. type 2 reads boost_type_2 from
				// menu_mission.
				boost_text += this.boost_list_[count].type.ToString();

				this.boost_label_.text = text_manager.GetTextData("menu_mission", boost_text).text;

				yield return new UnityEngine.WaitForSeconds(2.0f);
				
				this.alpha_animation_.play();

				// The index wraps, e.g. with three boosts it shows 0, 1, 2, 0. The next text is
				// set only after the reverse animation ends.
				count++;

				if (this.boost_list_.Count <= count)
				{
					count = 0;
				}

				yield return new UnityEngine.WaitForSeconds(1.0f);
				
				this.alpha_animation_.reverse();

				// Waits frame by frame until the reversed alpha animation reports that it has
				// ended.
				while (true)
				{
					if (this.alpha_animation_.isEnd())
					{
						break;
					}

					yield return null;
				}

				yield return null;
			}
		}

		this.boost_label_.text = string.Empty;
	}
}
