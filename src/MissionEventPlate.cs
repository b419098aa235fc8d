/*
 * Drives one mission banner plate. SetData, run as a coroutine, loads the banner, shows the
 * remaining time, decides from the release statuses whether the mission is open, picks a status
 * plate and collects the boosts that apply. FlashBoost starts when the plate is spawned from a
 * pool, waits until SetData sets set_end_, then cycles boost label texts with a fade. OnPush
 * reports the plate's index, or -1, through callBack_tap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using WebClient.Struct;

public class MissionEventPlate : MonoBehaviour
{
    public Action<int> callBack_tap;

    [SerializeField]
    AssetBundleSprite asset;

	[SerializeField]
	UITexture close_sprite_;

	[SerializeField]
	UILabel time;

	/// <summary>
	/// Set to the mission index only when a release status matches; OnPush treats values above 0 as
	/// a real mission.
	/// </summary>
	public int plte_index_ = 0;

	[SerializeField]
	UILabel boost_label_;

	[SerializeField]
	MenuAlphaAnimationLabel alpha_animation_;

	/// <summary>
	/// True once any release status matches index_; it gates the tap callback.
	/// </summary>
	bool open_ = false;

	//status_plateのリスト
	[SerializeField]
	List<GameObject> status_plate_ = new List<GameObject>();

	List<BoostData> boost_list_ = new List<BoostData>();
	/// <summary>
	/// Set false at the start of SetData and true once boost_list_ is built; FlashBoost waits on
	/// it.
	/// </summary>
	bool set_end_;

	public void OnSpawned()
	{
    	StartCoroutine(FlashBoost());
	}

	public void OnDespawned()
	{
    	StopCoroutine(FlashBoost());
	}

	public IEnumerator SetData
		(List<WebClient.Struct.ReleaseStatus> mission_status, List<MissionResource> resources, int index_, List<MissionInfo> info)
	{
		List<BoostData> boost = new List<BoostData>();
		boost_list_.Clear();
		set_end_ = false;
		bool[] label_kind = new bool[4];
		// The plate starts dimmed and closed; a matching release status turns it white and open.
		close_sprite_.color = new Color(0.5f, 0.5f, 0.5f, 1);
		open_ = false;
		int id = 0;
		foreach(MissionInfo event_ in info)
		{
			// Mission ids are compared by their first seven digits, so 1234567890 becomes 1234567;
			// an id shorter than seven digits makes Substring throw.
			id = int.Parse(event_.mission_id.ToString().Substring(0, 7));
			if(id == index_)
			{
				time.text = Seven.ConvertUnixTimeToTime(event_.remain_time, Seven.TextPattern.Remained);
				time.gameObject.SetActive(true);
			}
		}
		foreach(GameObject obj in status_plate_)
		{
			obj.SetActive(false);
		}
		foreach(MissionResource resource in resources)
		{
			if(index_ == resource.target_id)
			{
				// Type 3 missions load one fixed speedrun banner instead of the resource's banner
				// name; only the first matching resource is used.
				if(Seven.ID_Kind.Mission.ReturnTypeNumber(index_) == 3)
				{
        			asset.LoadTexture("AssetBundle/Banner/", "eventmission", "banner_event_speedrun", true);
				}
				else
				{
					asset.LoadTexture("AssetBundle/Banner/", "eventmission", resource.banner_name, true);
				}
				break;
			}
		}
		foreach(ReleaseStatus status in mission_status)
		{
			// Type 3 compares the first five digits of released_id, other types the first seven.
			if(Seven.ID_Kind.Mission.ReturnTypeNumber(index_) == 3)
			{
				id = int.Parse(status.released_id.ToString().Substring(0, 5));
			}
			else
			{
				id = int.Parse(status.released_id.ToString().Substring(0, 7));
			}
			if(id == index_)
			{
				plte_index_ = index_;
				close_sprite_.color = Color.white;
				open_ = true;
				// Several matching statuses can set several flags; the chain below acts only on
				// the lowest status set.
				if(status.status == 0)
				{
					label_kind[0] = true;
				}
				else if(status.status == 1)
				{
					label_kind[1] = true;
				}
				else if(status.status == 2)
				{
					label_kind[2] = true;
				}
				else if(status.status == 3)
				{
					label_kind[3] = true;
				}
			}
		}

		//状態によって切り替える
		if(label_kind[0])
		{
			status_plate_[0].SetActive(true);
		}
		else if(label_kind[1])
		{
			status_plate_[0].SetActive(false);
			status_plate_[1].SetActive(false);
			status_plate_[2].SetActive(false);
		}
		else if(label_kind[2])
		{
			status_plate_[1].SetActive(true);
		}
		else if(label_kind[3])
		{
			status_plate_[2].SetActive(true);
		}
		// The boost kind is the third digit of index_; 1234567 gives "3".
		string kind = index_.ToString().Substring(2, 1);
		string boost_id_count = string.Empty;
		boost = GameSystem.instance.data_system.mission_system.GetKindBoost(kind);
		foreach(BoostData data in boost)
		{
			boost_id_count = data.target_id.ToString();
			// Three-digit target ids apply to the whole kind. Five-digit ids apply only when their
			// last two digits equal digits four and five of index_: 12345 matches 1234567 on "45".
			// Other lengths are skipped.
			switch(boost_id_count.Length)
			{
				case 3:
					boost_list_.Add(data);
					break;
				case 5:
					if(boost_id_count.Substring(3, 2) == index_.ToString().Substring(3, 2))
					{
						boost_list_.Add(data);
					}
					break;
			}
		}
		set_end_ = true;
		yield return null;
	}

	public void OnPush()
	{
		// Taps are ignored unless the button system is in its normal state.
		if(GameSystem.instance.button_system.isButtonState(ButtonState.Normal))
		{
			int kind = 0;
			if(plte_index_ > 0)
			{
				kind = Seven.ID_Kind.Mission.ReturnTypeNumber(plte_index_);
			}
			else
			{
				kind = -1;
			}
			// Only open plates of type 3, 2 or 0 report their index, and type 3 plays a different
			// sound; every other case reports -1.
			if(kind == 3 && open_)
			{
				GameSystem.instance.sound_ctrl.PlaySE("se_co_0002", false);
				callBack_tap(plte_index_);
			}
			else if(kind == 2 && open_)
			{
				GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
				callBack_tap(plte_index_);
			}
			else if(kind == 0 && open_)
			{
				GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
				callBack_tap(plte_index_);
			}
			else
			{
				callBack_tap(-1);
			}
		}
	}

	IEnumerator FlashBoost()
	{
		int count = 0;
		string text = string.Empty;
		TextManager manager = GameSystem.instance.text_manager;
		// If boost_list_ is still empty once SetData has finished, the loop never starts for that
		// spawn.
		while(!set_end_)
		{
			yield return null;
		}
		// With boosts, the label shows each boost's text for two seconds, fades, moves to the next
		// boost with wrap-around (three boosts cycle 0, 1, 2, 0) and waits for the fade back to
		// finish.
		if(boost_list_.Count != 0)
		{
			boost_label_.alpha = 1;
			alpha_animation_.reset();
			while(true)
			{
				if(set_end_)
				{
					break;
				}
				yield return null;
			}
			while(true)
			{
				text = "boost_type_";
				text += boost_list_[count].type.ToString();
				// The text key is "boost_type_" followed by the boost's type, looked up in the
				// menu_mission set.
				boost_label_.text = manager.GetTextData("menu_mission", text).text;
				yield return new WaitForSeconds(2.0f);
				alpha_animation_.play();
				count++;
				if(boost_list_.Count <= count)
				{
					count = 0;
				}
				yield return new WaitForSeconds(1.0f);
				alpha_animation_.reverse();
				while(true)
				{
					if(alpha_animation_.isEnd())
					{
						break;
					}
					yield return null;
				}
				yield return null;
			}
		}
		yield return null;
	}
}
