/*
 * Shows the reward popup for a cleared quest or speed run. Init credits the first-clear or
 * no-death reward to the user data and writes the count. open builds the reward icon and plays the
 * scale-in, wait enables the button until push() is called, and close reverses the animation and
 * hides the body. Each public call only starts a coroutine, and the caller polls the matching is_*
 * property, which is cleared on the coroutine's first step and set when the step is done. Init and
 * openCoroutine pick the reward with the same battle-type and mission checks, so a change to one
 * must be mirrored in the other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MissionPayCtrl : MonoBehaviour 
{
	#region private
	
		private bool is_open_; 
		private bool is_close_;
		private bool is_play_;
		private bool is_wait_;
		private bool is_stop_;
		private bool is_end_;

		private bool is_push_;

	#endregion
	
	#region serialize
	
		[SerializeField]
		private LocalizeUILabel top_label_;

		[SerializeField]
		private GameObject body_;

		[SerializeField]
		private ScaleAnimation scale_anime_;

		[SerializeField]
		private GameObject icon_body_;

		[SerializeField]
		private UILabel label_num_;

		[SerializeField]
		private BoxCollider button_colider_;

		[SerializeField]
		private List<GameObject> icon_prefab_list_;
	#endregion
	
	#region property

		public bool is_open
		{
			get { return is_open_; } 
		}

		public bool is_close
		{
			get { return is_close_; } 
		}

		public bool is_play
		{
			get { return is_play_; } 
		}

		public bool is_wait
		{
			get { return is_wait_; } 
		}

		public bool is_stop
		{
			get { return is_stop_; } 
		}

		public bool is_end
		{
			get { return is_end_; } 
		}

	#endregion

	#region Private

		private List<GameObject> icon_list_ = new List<GameObject>(); 

		/// <summary>
		/// Spawns one reward icon from the first prefab in icon_prefab_list_, choosing the pool by
		/// battle type. It parents the icon under icon_body_ at in_pos with 0.8 scale, raises the
		/// depth of its UITexture, UISprite and UILabel widgets by 110, and shows in_icon_id
		/// through its MenuCommonIcon.
		/// </summary>
		private void CreateIcon(int in_icon_id, Vector3 in_pos)
		{
			string pool_name = string.Empty;

			if(GameSystem.instance.data_system.battle_data_system.battle_type
			== BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
			{				
				pool_name = "SpeedrunResult";
			}
			else
			{
				pool_name = "QuestResult";
			}
			GameObject new_icon = GameSystem.instance.pool_system.Spawn(pool_name, icon_prefab_list_[0].transform, Vector3.zero, Quaternion.identity).gameObject;
			new_icon.transform.parent = icon_body_.transform;
			new_icon.transform.localPosition = in_pos;
			new_icon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			Utility.SetLayerAll(new_icon.transform, LayerMask.NameToLayer("UIMain"));		
			Utility.AddWidgetDepth<UITexture>(new_icon.transform, 110);
			Utility.AddWidgetDepth<UISprite>(new_icon.transform, 110);
			Utility.AddWidgetDepth<UILabel>(new_icon.transform, 110);
			icon_list_.Add(new_icon);
			MenuCommonIcon item_icon = new_icon.GetComponent<MenuCommonIcon>() as MenuCommonIcon;
			item_icon.SetIcon(in_icon_id, false);
		}

	#endregion

	#region cycle

		IEnumerator openCoroutine()
		{
			is_open_ = false;

			body_.SetActive(true);
			// The button stays disabled through the open animation; only waitCoroutine enables it.
			button_colider_.enabled = false;

			GameSystem game_system = GameSystem.instance;
			// icon_type stays 0 when no reward applies, and an icon is still created for it below
			// because icon_num is fixed at 1.
			int icon_type = 0; 
			int type = 0;
			if(game_system.data_system.quest_data_system.mission_id != 0)
			{
				type = Seven.ID_Kind.Mission.ReturnTypeNumber(game_system.data_system.quest_data_system.mission_id);
			}

			if(game_system.data_system.battle_data_system.battle_type
			 == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
			{
				if(game_system.data_system.speedrun_system.first_clear_bonus.cnt != 0)
				{
					icon_type = game_system.data_system.speedrun_system.first_clear_bonus.id;
				}
			}
			else
			{
				if(type != 0)
				{
					if(game_system.data_system.quest_data_system.result_data.nodeath_reward.Count != 0)
					{
						icon_type = game_system.data_system.quest_data_system.result_data.nodeath_reward[0].id;
					}
				}
			}


			int icon_num = 1;
			float rate_pos = 120.0f;
			// Centres icon_num icons spaced rate_pos apart around x = 0. With 1 icon, 1/2 is 0 and
			// (1+1)%2 is 0, so the start is 0. With 2, the start is -(120 - 60) = -60, giving -60
			// and 60. With 3, the start is -120, giving -120, 0 and 120.
			float start_pos = -(rate_pos * ( icon_num / 2) - ((icon_num + 1) % 2  * (rate_pos/ 2)));
			for(int i=0; i<icon_num; i++)
			{
				float pos_x = start_pos + rate_pos * i;
				Vector3 pos = new Vector3(pos_x, 0.0f, 0.0f);
				
				CreateIcon(icon_type, pos);
			}

			scale_anime_.reset();
			scale_anime_.play();

			while(true)
			{
				if(scale_anime_.isEnd() == true)
				{
					break;
				}

				yield return null;
			}

			// Set only after the animation reports its end, so callers polling is_open wait out
			// the full scale-in.
			is_open_ = true;
			
			yield return null;
		}

		IEnumerator closeCoroutine()
		{
			is_close_ = false;

			scale_anime_.reverse();

			while(true)
			{
				if(scale_anime_.isEnd() == true)
				{
					break;
				}

				yield return null;
			}
			
			body_.SetActive(false);

			is_close_ = true;
			
			yield return null;
		}

		/// <summary>
		/// The flag is set before the first yield, and StartCoroutine runs up to that yield at
		/// once, so is_play already reads true when play() returns.
		/// </summary>
		IEnumerator playCoroutine()
		{
			is_play_ = false;

			is_play_ = true;

			yield return null;
		}

		IEnumerator waitCoroutine(float in_wait)
		{
			is_wait_ = false;

			GameSystem.instance.button_manager.ResetPressed();
			button_colider_.enabled = true;

			while(true)
			{
				if(is_push_ == true)
				{
					break;
				}

				yield return null;
			}

			button_colider_.enabled = false;

			is_wait_ = true;

			yield return null;
		}

		IEnumerator stopCoroutine()
		{
			is_stop_ = false;

			is_stop_ = true;

			yield return null;
		}

		IEnumerator endCoroutine()
		{
			is_end_ = false;

			is_end_ = true;

			yield return null;
		}

		/// <summary>
		/// Adds the reward to the stored counts and sets label_num_ to the received count, which
		/// stays 0 when no reward applies. Each call adds again, so Init should run once per
		/// result.
		/// </summary>
		public void Init()
		{
			GameSystem game_system = GameSystem.instance;
			int get_num = 0;
			int type = 0;
			if(game_system.data_system.quest_data_system.mission_id != 0)
			{
				type = Seven.ID_Kind.Mission.ReturnTypeNumber(game_system.data_system.quest_data_system.mission_id);
			}
			if(game_system.data_system.battle_data_system.battle_type
			== BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
			{
				top_label_.Key = "first_bonus";
				if(game_system.data_system.speedrun_system.first_clear_bonus.cnt != 0)
				{
					get_num = game_system.data_system.speedrun_system.first_clear_bonus.cnt;
					// Kind 43 is credited as one SummonData with limit_break 1, whatever get_num
					// is. Nothing is added when the summon dictionary returns null.
					if(Seven.GetDictionaryKind(game_system.data_system.speedrun_system.first_clear_bonus.id) == 43)
					{
						WebClient.Struct.SummonData newObject = new WebClient.Struct.SummonData();
						WebClient.Struct.DicSummon card = game_system.data_system.dictionary_data_system.GetSummonDictionary(game_system.data_system.speedrun_system.first_clear_bonus.id);
						if (null != card)
						{
							newObject.limit_break = 1;
							newObject.summon_id = card.summon_id;
							game_system.data_system.user_param.summon_list.Add(newObject);
						}
					}
					else
					{
						// Adds to what the user already holds. With 5 held and a count of 3, the
						// item is set to 8; with no item record, get_item_num stays 0 and the item
						// is set to 3. Bonus id 70100001 also raises item 70100003 by the same
						// count.
						int get_item_num = 0;

						UserItemParam MissionItem = game_system.data_system.user_param.get_item_data(game_system.data_system.speedrun_system.first_clear_bonus.id);
						if (null != MissionItem)
						{
							get_item_num = MissionItem.item_count;
						}
					
						game_system.data_system.user_param.set_item_data(
							game_system.data_system.speedrun_system.first_clear_bonus.id, 
							get_item_num + get_num);
						if(game_system.data_system.speedrun_system.first_clear_bonus.id == 70100001)
						{
							int potential_recoin_num = game_system.data_system.user_param.get_item_count(70100003);
							game_system.data_system.user_param.set_item_data(
								70100003, 
								potential_recoin_num + get_num);
						}
					}
				}
			}
			else if(type != 0)
			{
				// This branch adds only item 70100003, and only when the first no-death reward's
				// id is 70100001; the reward item itself is not added here.
				top_label_.Key = "perfect_reward";
				if(game_system.data_system.quest_data_system.result_data.nodeath_reward.Count != 0)
				{
					get_num = game_system.data_system.quest_data_system.result_data.nodeath_reward[0].cnt;
					if(game_system.data_system.quest_data_system.result_data.nodeath_reward[0].id == 70100001)
					{
						int potential_recoin_num = game_system.data_system.user_param.get_item_count(70100003);
						game_system.data_system.user_param.set_item_data(
							70100003, 
							potential_recoin_num + get_num);
					}
				}
			}
			
			label_num_.text =  get_num.ToString();
		}

	#endregion
	
	#region public methods


		public void open()
		{
			StartCoroutine( openCoroutine() );
		}
		
		public void close()
		{
			StartCoroutine( closeCoroutine() );
		}
	
		public void play()
		{
			StartCoroutine( playCoroutine() );
		}
	
	
		public void wait(float in_wait)
		{
			StartCoroutine( waitCoroutine(in_wait) );
		}
	
		public void stop()
		{
			StartCoroutine( stopCoroutine() );
		}
	
		public void end()
		{
			StartCoroutine( endCoroutine() );
		}

		/// <summary>
		/// Only sets the flag read by waitCoroutine, which nothing here sets back to false. A push
		/// made before wait ends that wait on its first step.
		/// </summary>
		public void push()
		{
			is_push_ = true;
		}

	#endregion
}
