/*
 * One party slot window. It holds the slot's costume, weapon and summon, shows their icons, and
 * renders the character model through its own camera into a UI viewport. Icon taps call call_Back_
 * with this window and a selection mode. The Set methods fill the slot, and the Reset methods and
 * PushClear empty it. SetId gives each slot's camera a distinct name and places it 500 units apart
 * along x, so slot 2 sits at x=1000. SetModel starts a coroutine that shows the indicator until
 * the model initializer reports its load has ended.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using MenuMemoria;
using System;
using WebClient.Enum;
using WebClient.Struct;

public class MenuPartyCharacterWindow : MonoBehaviour
{
    public CharacterWindowCallBack call_Back_;

    public System.Action clear_botton_call_back_;

    public System.Action clear_call_back_;

	public PartyWindowManager party_window_;

    public bool friend_mode_;

    [SerializeField]
    private GameObject indicator_icon_;
    [SerializeField]
    private GameObject leader_icon_;
    [SerializeField]
    private GameObject friend_icon_;

	/// <summary>
	/// Slot index set by SetId; it is used in the camera name and position and in the weapon icon
	/// name.
	/// </summary>
	private int id_;
	/// <summary>
	/// Only a leader slot shows the summon area and clears the party summon in PushClearPower.
	/// </summary>
	public bool leader_mode_;

	[SerializeField]
	private UIViewport viewport_;

	[SerializeField]
	private ScaleAnimation weapon_scale_anim_;

	[SerializeField]
	private AlphaAnimation weapon_alpha_anim_;

	[SerializeField]
	private MenuSelectPartyUnit weapon_item_;

	[SerializeField]
	private GameObject empty_icon_;

	[SerializeField]
	private GameObject empty_weapon_;

	[SerializeField]
	private GameObject costume_item_;

	[SerializeField]
	private UILabel costume_lv_;

    [SerializeField]
    private MenuRaritySprite rarity_;
    
    [SerializeField]
    private Transform   summon_parent_;
    [SerializeField]
    private Transform   summon_prefab_;

    /// <summary>
    /// Spawned once from the Menu pool and kept hidden until SetSummonIcon shows it.
    /// </summary>
    protected MenuSummonsIcon summon_icon_;

    public PartyMemoriaData memoria_ = new PartyMemoriaData();

    /// <summary>
    /// Holds only the summon_id and limit_break copied from the last SetSummonIcon; a summon_id of
    /// 0 means no summon.
    /// </summary>
    private WebClient.Struct.SummonData summon_data_ = new WebClient.Struct.SummonData();

	[SerializeField]
	private MemoriaModelInitializer character_resouces_;

	[SerializeField]
	private Transform camera_;

	[SerializeField]
	private Transform weapon_icon_prefab_;

    [SerializeField]
    public GameObject window_sprite_;
    [SerializeField]
    public GameObject window_sprite_2_;

    public MenuSelectPartyUnit weapon_item
	{
		get { return weapon_item_; }
	}

	void Start()
	{
		GameObject ui_camera = GameObject.Find("UICamera");

		Camera target_camera = ui_camera.GetComponent<Camera>();

		// Moving the camera up to the window's parent means it no longer follows this window's own
		// transform.
		camera_.parent = this.transform.parent;

		viewport_.sourceCamera = target_camera;

        // The summon area is shown only for a leader slot, and only when the arena defense team is
        // not being edited.
        if (summon_parent_ != null)
        {
            summon_parent_.gameObject.SetActive(false);
            if (!GameSystem.instance.data_system.arena_system.defense_team && leader_mode_)
            {
                summon_parent_.gameObject.SetActive(true);
            }
        }
        leader_icon_.SetActive(leader_mode_);
        friend_icon_.SetActive(friend_mode_);

        SpawnSummonIcon();
	}

    private void SpawnSummonIcon()
    {
        // Start and SetSummonIcon both call this, so the null check keeps it to a single spawn.
        if (summon_icon_ == null && summon_prefab_ != null)
        {
            var icon = GameSystem.instance.pool_system.Spawn("Menu", summon_prefab_, Vector3.zero, Quaternion.identity, summon_parent_);
            icon.localPosition = Vector3.zero;
            icon.localScale = Vector3.one;
            summon_icon_ = icon.GetComponent<MenuSummonsIcon>();
            summon_icon_.gameObject.SetActive(false);
        }
    }

	public void SetId(int id)
	{
		id_ = id;

		camera_.name = "CharacterCamera_" + id;

		// For example, id 3 puts the camera at x=1500.
		camera_.localPosition = new Vector3( id_ * 500, 0, 0 );
	}

	public void PushCostumeIcon()
	{
		call_Back_(this, SelectWindowMode.Costume);
	}

	public void PushWeaponIcon()
	{
		call_Back_(this, SelectWindowMode.Weapon);
	}

    public void PushSummonIcon()
    {
        call_Back_(this, SelectWindowMode.Summon);
    }

	public IEnumerator LoadCoroutine()
	{
		camera_.gameObject.SetActive(true);
		indicator_icon_.SetActive(true);

        // When avatars are enabled and the slot is not a friend's, the user avatar is loaded for
        // the costume's character id; otherwise the memoria model is loaded.
        if (GameSystem.instance.data_system.user_param.avatar_enable && memoria_.set_friend_ == false)
        {
            var cm_id = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(memoria_.costume_.id).character_id_;
			character_resouces_.LoadUserAvatar(cm_id, memoria_.weapon_);
		}
		else
		{
			character_resouces_.LoadMemoriaModel(memoria_.costume_, memoria_.weapon_);
		}

		// Polls once per frame until the initializer signals the end of the load, then hides the
		// indicator.
		while(!character_resouces_.character_load_end)
		{
			yield return null;
		}
		indicator_icon_.SetActive(false);
	}

    public void PushClearPower()
    {
        PushClear();

        PartyMain scene_main = MenuMainBase.current_scene_main as PartyMain;

        if (scene_main != null && leader_mode_)
        {
            // A leader slot also zeroes the summon id of the party currently selected in the
            // scene's party list.
            scene_main.party_data_list_[party_window_.select_party_].summon_id_ = 0;
        }
        if (clear_call_back_ != null)
        {
            clear_call_back_();
        }
    }

	public void PushClear()
	{
        if (clear_botton_call_back_ != null)
        {
            clear_botton_call_back_();
        }

        // PushClear resets the summon and costume first, then resets the weapon without a model
        // reload, because ResetCostume has already released the model.
        memoria_.set_friend_ = false;

		camera_.gameObject.SetActive(false);
		indicator_icon_.SetActive(false);

        ResetSummon();
		ResetCostume();
		ResetWeapon(false);

	}

    public void ResetWeapon(bool set_model_ = true)
	{
		weapon_item_.Reset();
		empty_weapon_.SetActive(true);
		memoria_.weapon_ = new UserEquipParam();
		// With set_model_ false the model is left untouched. Otherwise, no costume (instance_id 0)
		// releases the model, and a costume reloads it with the now empty weapon.
		if(set_model_==false)
		{
			return;
		}
		if(memoria_.costume_.instance_id==0)
		{
			character_resouces_.Release();
		}
		else
		{
			SetModel();
		}

	}

	public void ResetCostume()
	{
		costume_item_.SetActive(false);
		empty_icon_.SetActive(true);
        character_resouces_.Release();
		memoria_.costume_ = new UserEquipParam();
	}

    public void ResetSummon()
    {
        summon_data_ = new WebClient.Struct.SummonData();
        if(summon_icon_ != null)
        {
            summon_icon_.gameObject.SetActive(false);
        }
    }

	public void SetMemoria(UserEquipParam costume, UserEquipParam weapon)
	{
		// A weapon with a nonzero instance_id skips the costume's model load, because
		// SetWeaponIcon loads it afterwards. With weapon instance 0, the costume loads the model
		// and SetWeaponIcon returns at once.
		SetCostumeIcon(costume, weapon.instance_id==0);
		SetWeaponIcon(weapon, true);
	}

    public void SetSummonIcon(WebClient.Struct.SummonData summon_data)
    {
        SpawnSummonIcon();

        // Copies the summon into a fresh struct and keeps only its id and limit break.
        summon_data_ = new WebClient.Struct.SummonData();
        summon_data_.summon_id = summon_data.summon_id;
        summon_data_.limit_break = summon_data.limit_break;
        summon_icon_.gameObject.SetActive(true);
        summon_icon_.InitIcon(summon_data_);
    }

	public void SetWeaponIcon(UserEquipParam param, bool set_model_ = true)
	{
		// Instance 0 means no weapon is given; the slot keeps its current weapon and model.
		if(param.instance_id == 0) { return; }


		weapon_item_.SetIcon(weapon_icon_prefab_);
        weapon_item_.SetIconData(param, "CharacterWindowIcon_W_" + id_.ToString());
		memoria_.weapon_ = param;

        weapon_item_.SetIconData(memoria_.weapon_, null);

		empty_weapon_.SetActive(false);

		weapon_scale_anim_.gameObject.SetActive(true);

		weapon_scale_anim_.play();
		weapon_alpha_anim_.play();
		if(set_model_)
		{
			SetModel();
		}
	}

	public void SetCostumeIcon(UserEquipParam param, bool set_model_ = true)
	{
		if(param.instance_id == 0) { return; }

		memoria_.costume_ = param;

        costume_item_.SetActive(true);
        empty_icon_.SetActive(false);

        costume_lv_.text = param.level.ToString();
        rarity_.SetRarityByEquipData(param);

        // A summon bound to a character (nonzero character_id) that differs from the new costume's
        // character is dropped. A summon whose character_id is 0 is kept.
        if(summon_data_.summon_id != 0)
        {
            var summon_dic_data = GameSystem.instance.data_system.dictionary_data_system.GetSummonDictionary(summon_data_.summon_id);
            var costume_dic_data = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary(param.id);
            if (summon_dic_data.character_id != 0 && summon_dic_data.character_id != costume_dic_data.character_id_)
            {
                ResetSummon();
            }
        }

		if(set_model_)
		{
			SetModel();
		}
	}

	public void SetModel()
	{
        window_sprite_.layer = 30;
        window_sprite_2_.layer = 30;

        // The model loads only when a costume is set; a weapon alone shows just its icon.
        if (memoria_.costume_.instance_id != 0)
        {
            StartCoroutine(LoadCoroutine());
        }
	}

    public int window_id
    {
        get
        {
            return id_;
        }
    }

    public WebClient.Struct.SummonData summon_data
    {
        get
        {
            return summon_data_;
        }
    }

    public MenuMemoria.MemoriaModelInitializer character_resouces
    {
        get
        {
            return character_resouces_;
        }
    }
}
