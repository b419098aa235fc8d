/*
 * Builds the quest, battle and adventure main objects from prefabs inside the current scene, and
 * hands any other scene name to SceneCtrl for a full scene load. Start runs the serialized
 * scene_name_, and every request goes through sceneCoroutine. It waits until SceneCtrl has no
 * transition running, may take the name from the quest data's scene list, destroys all existing
 * main objects and frees memory, then creates the requested one. Subscribers to on_scene_created
 * receive the newly created main component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneState : MonoBehaviour
{
	//-- 共通変数.
	private	string		next_scene_name_ = string.Empty;	//!< 次のシーン名
	[SerializeField]
	private	string		scene_name_ = string.Empty;	//!< シーン名

	//-- クエストシーン.
	private	GameObject		main_obj_quest_;			//!< クエストメインオブジェクト
	/// <summary>
	/// Prefab instantiated by CreateQuest; main_obj_quest_ holds the instance, and that field is
	/// null when none exists.
	/// </summary>
	[SerializeField]
	private	GameObject		prefab_quest_main_;			//!< 【内部】クエストプレハブ

	//-- バトルシーン.
	private GameObject		main_obj_battle_;			//!< バトルメインオブジェクト
	[SerializeField]
	private GameObject		prefab_battle_main_;		//!< 【内部】バトルプレハブ

	//-- アドベンチャーシーン.
	private GameObject		main_obj_adventure_;		//!< アドベンチャーメインオブジェクト
	[SerializeField]
	private GameObject		prefab_adventure_main_;		//!< 【内部】アドベンチャープレハブ

	public event Action<MonoBehaviour> on_scene_created
	{
		add { this.on_scene_created_ += value; }
		remove { this.on_scene_created_ -= value; }
	}
	/// <summary>
	/// Invoked with the created main component after a quest, battle or adventure creation; the
	/// default path never invokes it.
	/// </summary>
	private Action<MonoBehaviour> on_scene_created_;


	//--------------------------------------
	/// <summary>
	/// start.
	/// </summary>
	//--------------------------------------
	void Start()
	{
		// Handlers added before Start runs are dropped here, so subscribers must add themselves
		// after Start.
		this.on_scene_created_ = null;
		this.setScene(this.scene_name_);
	}

	//--------------------------------------
	/// <summary>
	/// クエストシーン作成.
	/// </summary>
	//--------------------------------------	
	private QuestMain CreateQuest()
	{
		QuestMain result= null;
		// Returns null without creating anything when an instance already exists. sceneCoroutine
		// calls DestroyScene first, so its calls reach the creation branch.
		if (this.main_obj_quest_ == null)
		{
			this.main_obj_quest_= Instantiate(this.prefab_quest_main_);
			// Placed at the root with local position zero and scale one, which there equal the
			// world values.
			this.main_obj_quest_.transform.parent= null;
			this.main_obj_quest_.transform.localPosition= Vector3.zero;
			this.main_obj_quest_.transform.localScale= Vector3.one;

			result= this.main_obj_quest_.GetComponent<QuestMain>();
			// Back-reference that lets the created main call into this SceneState.
			result.scene_state= this;
		}	
		return result;
	}

	//--------------------------------------
	/// <summary>
	/// バトルシーン作成.
	/// </summary>
	//--------------------------------------
	private BattleMain CreateBattle()
	{
		BattleMain result= null;
		if (this.main_obj_battle_ == null)
		{
			this.main_obj_battle_= Instantiate(this.prefab_battle_main_);
			this.main_obj_battle_.transform.parent= null;
			this.main_obj_battle_.transform.localPosition= Vector3.zero;
			this.main_obj_battle_.transform.localScale= Vector3.one;

			result= this.main_obj_battle_.GetComponent<BattleMain>();
			result.scene_state= this;
		}
		return result;
	}

	//--------------------------------------
	/// <summary>
	/// アドベンチャーシーン作成.
	/// </summary>
	//--------------------------------------
	private AdventureMain CreateAdventure()
	{
		AdventureMain result= null;
		if (this.main_obj_adventure_ == null)
		{
			this.main_obj_adventure_= Instantiate(this.prefab_adventure_main_);
			this.main_obj_adventure_.transform.parent= null;
			this.main_obj_adventure_.transform.localPosition= Vector3.zero;
			this.main_obj_adventure_.transform.localScale= Vector3.one;

			result= this.main_obj_adventure_.GetComponent<AdventureMain>();
			result.scene_state= this;
		}
		return result;
	}

	//--------------------------------------
	/// <summary>
	/// クエストシーン破棄.
	/// </summary>
	//--------------------------------------
	private void DestroyQuest()
	{
		if (main_obj_quest_ != null)
		{
			// Destroy takes effect at the end of the frame, but the field is cleared at once so
			// the next Create call builds a new instance.
			Destroy(main_obj_quest_);
			main_obj_quest_= null;
		}
	}

	//--------------------------------------
	/// <summary>
	/// バトルシーン破棄.
	/// </summary>
	//--------------------------------------
	private void DestroyBattle()
	{
		if (main_obj_battle_ != null)
		{
			Destroy(main_obj_battle_);
			main_obj_battle_= null;
		}
	}

	//--------------------------------------
	/// <summary>
	/// アドベンチャーシーン破棄.
	/// </summary>
	//--------------------------------------
	private void DestroyAdventure()
	{
		if (main_obj_adventure_ != null)
		{
			Destroy(main_obj_adventure_);
			main_obj_adventure_= null;
		}
	}

	//--------------------------------------
	/// <summary>
	/// シーン破棄.
	/// </summary>
	//--------------------------------------
	void DestroyScene()
	{
		// All three are destroyed whatever scene is requested next.
		DestroyQuest();
		DestroyBattle();		
		DestroyAdventure();
	}

	//--------------------------------------
	/// <summary>
	/// メモリー開放.
	/// </summary>
	//--------------------------------------
	IEnumerator MemoryClear()
	{

		// Yielding the AsyncOperation waits until unused assets are unloaded. GC.Collect runs a
		// frame later, and two more frames follow before returning.
		yield return Resources.UnloadUnusedAssets();
		yield return null;
		System.GC.Collect();

		yield return null;
		yield return null;
	}

	//--------------------------------------
	/// <summary>
	/// シーンコルーチン.
	/// </summary>
	//--------------------------------------
	IEnumerator sceneCoroutine(string in_name)
	{
		GameSystem game_system = GameSystem.instance;

		string scene_name= in_name;

		// スタンバイ中で、ロードまで待つ（エラー回避）
		while(true)
		{
			// Waits while SceneCtrl is in mid-transition, so the rest runs only after a scene load
			// has finished.
			if( game_system.scene_ctrl.isScene() == true )	break;

			yield return null;
		}

		QuestDataSystem quest_data_system = game_system.data_system.quest_data_system;
		// The quest scene list is consumed in order: an entry is used only when no name was given,
		// but scene_count advances either way. For example, with list [Quest, Battle] and count 0,
		// an empty name gives Quest and count 1, while a non-empty name skips Quest and still sets
		// count to 1.
		if ( quest_data_system.scene_list.Count > quest_data_system.scene_count )
		{
			if ( scene_name == string.Empty )
				scene_name = quest_data_system.scene_list[ quest_data_system.scene_count ];

			quest_data_system.scene_count++;
		}

		// 作られたメイン動作実体
		MonoBehaviour created_main_behaviour = null;
		switch (scene_name)
		{
			case "Quest":
				DestroyScene();
				yield return StartCoroutine(this.MemoryClear());
				yield return null;
				created_main_behaviour= this.CreateQuest();
				break;

			case "Battle":
				DestroyScene();
				yield return StartCoroutine(this.MemoryClear());
				yield return null;
				created_main_behaviour= this.CreateBattle();			
				break;
			case "Adventure":
				DestroyScene();
				yield return StartCoroutine(this.MemoryClear());
				yield return null;
				created_main_behaviour= this.CreateAdventure();
				break;
			// Any other name, including an empty one left after the list lookup, becomes a full
			// scene load through SceneCtrl after the same cleanup; nothing is created and no event
			// is raised.
			default:
				DestroyScene();
				yield return StartCoroutine(this.MemoryClear());
				yield return null;
				game_system.scene_ctrl.setScene(scene_name, false);
				break;
		}

		if (created_main_behaviour != null)
		{
			if (this.on_scene_created_ != null)
			{
				this.on_scene_created_(created_main_behaviour);
			}
		}

		yield return null;
	}

	//--------------------------------------
	/// <summary>
	/// シーン設定.
	/// </summary>
	//--------------------------------------
	public void setScene(string in_name)
	{
		// Each call starts its own coroutine, so two calls in a row both wait and then both run.
		StartCoroutine(this.sceneCoroutine(in_name));
	}

	//--------------------------------------
	/// <summary>
	/// 次のシーン設定.
	/// </summary>
	//--------------------------------------
	public void setNextScene()
	{
		// An empty name falls back to the quest scene list in sceneCoroutine.
		StartCoroutine(this.sceneCoroutine(this.next_scene_name_));
	}

	//--------------------------------------
	/// <summary>
	/// 次のシーン名.
	/// </summary>
	//--------------------------------------
	public string next_scene_name
	{
		get { return next_scene_name_; }
		set { next_scene_name_= value; }
	}
}
