/*
 * Fills two emblem panels, emblem_before_ and emblem_after_, and shows them in a popup with entry
 * and cancel buttons. init writes both panels' texts and icon data. open runs the scale and alpha
 * animations together and only then shows and sets up both icons. close reverses both animations
 * before hiding the body and mask. push_entry and push_cancel set flags that the caller reads and
 * resets through is_entry and is_cancel, since this class never clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultEmblemInfoCtrl : MonoBehaviour
{
	[Serializable]
	public class EmblemInfo {
		public GameObject emblem_detail;
		public GameObject emblem_not_set;
		public UILabel name_;
		public UILabel info_;
		public UILabel status_name_;
		public UILabel status_num_;
		public GameObject param00_obj_;
		public UILabel param00_name_;
		public UILabel param00_num_;
		public GameObject param01_obj_;
		public UILabel param01_name_;
		public UILabel param01_num_;
		public GameObject param02_obj_;
		public UILabel param02_name_;
		public UILabel param02_num_;
		public LocalizeUILabel level_localizer_;
		public ExternalizedUILabel rarity_label_;
		public GameObject icon_;
		public IconData icon_data_;
	}

	[Serializable]
	public class IconData {
		public GameObject obj;
		public int id;
		public UserEquipParam equip = new UserEquipParam();

		public void SetIcon()
		{
			switch(Seven.GetDictionaryKind(id))
			{
				case Def.KIND.EQUIP:
					MenuEquipIcon equip_icon = obj.GetComponent<MenuEquipIcon>()  as MenuEquipIcon;
					equip_icon.InitIcon(equip);
					break;
				case Def.KIND.SYMBOL:
					MenuEquipIcon symbol_icon = obj.GetComponent<MenuEquipIcon>() as MenuEquipIcon;
					symbol_icon.InitIcon(equip);
					break;
				default:
					MenuCommonIcon item_icon = obj.GetComponent<MenuCommonIcon>() as MenuCommonIcon;
					item_icon.SetIcon(id, false);
					break;
			}
		}
	}

	private bool		is_entry_;		
	private bool 		is_cancel_;

	[SerializeField]
	private ScaleAnimation scale_anime_;
	[SerializeField]
	private AlphaAnimation alpha_anime_;

	[SerializeField]
	private GameObject body_;
	[SerializeField]
	private GameObject mask_;

	[SerializeField]
	private UILabel mesage00_;

	[SerializeField]
	private UILabel mesage01_;

	[SerializeField]
	private UILabel mesage02_;

	[SerializeField]
	private UILabel num_;

	[SerializeField]
	private UILabel warning_;

	/// <summary>
	/// Starts true, so is_open reads as finished until the first open runs; is_close below does the
	/// same.
	/// </summary>
	private bool	is_open_ = true;
	public bool 	is_open { get { return is_open_; } }

	private bool	is_close_ = true;
	public bool 	is_close { get { return is_close_; } }
	
	[SerializeField]
	private List<GameObject>	icon_prefab_list_;

	[SerializeField]
	private EmblemInfo emblem_before_ = new EmblemInfo();

	[SerializeField]
	private EmblemInfo emblem_after_  = new EmblemInfo();

	public bool is_entry
	{		
		set { is_entry_ = value; }
		get { return is_entry_; }
	}

	public bool is_cancel
	{		
		set { is_cancel_ = value; }
		get { return is_cancel_; }
	}

	/// <summary>
	/// Spawns an icon from the QuestResult pool under in_root, using prefab 1 for EQUIP, 2 for
	/// SYMBOL and 0 for any other kind. It raises the icon's panel depth by 100 and leaves it
	/// inactive. The returned IconData carries a new level-1, rarity-1 equip record for in_icon_id.
	/// </summary>
	IconData CreateIcon(int in_icon_id, GameObject in_root)
	{
		GameSystem game_system = GameSystem.instance;
		int kind = Seven.GetDictionaryKind(in_icon_id);
		int prefab_next =  0;

		switch(kind)
		{
		case Def.KIND.EQUIP:
			prefab_next = 1;
			break;
		case Def.KIND.SYMBOL:
			prefab_next = 2;
			break;
		default:
			break;
		}
		
		GameObject new_icon = game_system.pool_system.Spawn("QuestResult", icon_prefab_list_[prefab_next].transform, Vector3.zero, Quaternion.identity).gameObject;
		new_icon.transform.parent = in_root.transform;
		new_icon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		new_icon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Utility.SetLayerAll(new_icon.transform, LayerMask.NameToLayer("UIMain"));		
		Utility.AddPanelDepth(new_icon.transform, 100);
		
		// Left inactive so the icon does not appear before something activates it.
		new_icon.SetActive(false);

		IconData icon_data = new IconData();		
		icon_data.obj = new_icon;
		icon_data.id = in_icon_id;
		icon_data.equip.instance_id = 0;
		icon_data.equip.id = in_icon_id;
		icon_data.equip.level = 1;
		icon_data.equip.rare = 1;
		icon_data.equip.rack = 0;
		icon_data.equip.skill_level = null;
		icon_data.equip.status = 0;

		return icon_data;
	}


	/// <summary>
	/// Works like the id overload, but raises the panel depth by 350 and stores the given
	/// UserEquipParam reference instead of building one, so later changes to in_equip show through
	/// icon_data.equip.
	/// </summary>
	IconData CreateIcon(UserEquipParam in_equip, GameObject in_root)
	{
		GameSystem game_system = GameSystem.instance;
		int kind = Seven.GetDictionaryKind(in_equip.id);
		int prefab_next =  0;

		switch(kind)
		{
		case Def.KIND.EQUIP:
			prefab_next = 1;
			break;
		case Def.KIND.SYMBOL:			
			prefab_next = 2;
			break;
		default:
			break;
		}
		
		GameObject new_icon = game_system.pool_system.Spawn("QuestResult", icon_prefab_list_[prefab_next].transform, Vector3.zero, Quaternion.identity).gameObject;
		new_icon.transform.parent = in_root.transform;
		new_icon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		new_icon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Utility.SetLayerAll(new_icon.transform, LayerMask.NameToLayer("UIMain"));		
		Utility.AddPanelDepth(new_icon.transform, 350);
		
		new_icon.SetActive(false);

		IconData icon_data = new IconData();		
		icon_data.obj = new_icon;
		icon_data.id = in_equip.id;
		icon_data.equip = in_equip;

		return icon_data;
	}

	/// <summary>
	/// Writes the texts and icon data of both panels. The after panel comes from the symbol
	/// dictionary entry for in_symbol_id, and in_equip_id is used only to call Seven.GetLevelMax
	/// for the main-effect value.
	/// </summary>
	public void init(int in_equip_id, int in_symbol_id)
	{
		UserEquipParam equip_param = null;

		emblem_before_.name_.text = equip_param.GetSymbolName();
		emblem_before_.info_.text = equip_param.GetSymbolFlavorText();
		emblem_before_.status_name_.text = equip_param.GetMainEffectName();
		emblem_before_.status_num_.text = equip_param.GetMainEffectNum();

		if(equip_param.IsSymbol() == true)
		{
			emblem_before_.emblem_detail.SetActive(true);
			emblem_before_.emblem_not_set.SetActive(false);

			string param00_name = equip_param.GetSubEffectName(0);
			string param00_num = equip_param.GetSubEffectNum(0);
			// A sub-effect row is hidden only when both its name and its number are empty strings;
			// if either has text, the row is shown with both values.
			if(param00_name == string.Empty && param00_num == string.Empty)
			{	
				emblem_before_.param00_obj_.SetActive(false);
			}
			else
			{
				emblem_before_.param00_obj_.SetActive(true);
				emblem_before_.param00_name_.text = param00_name;
				emblem_before_.param00_num_.text = param00_num;
			}

			string param01_name = equip_param.GetSubEffectName(1);
			string param01_num = equip_param.GetSubEffectNum(1);
			if(param01_name == string.Empty && param01_num == string.Empty)
			{	
				emblem_before_.param01_obj_.SetActive(false);
			}
			else
			{
				emblem_before_.param01_obj_.SetActive(true);
				emblem_before_.param01_name_.text = param01_name;
				emblem_before_.param01_num_.text = param01_num;
			}

			string param02_name = equip_param.GetSubEffectName(2);
			string param02_num = equip_param.GetSubEffectNum(2);
			if(param02_name == string.Empty && param02_num == string.Empty)
			{	
				emblem_before_.param02_obj_.SetActive(false);
			}
			else
			{
				emblem_before_.param02_obj_.SetActive(true);
				emblem_before_.param02_name_.text = param02_name;
				emblem_before_.param02_num_.text = param02_num;
			}
		}
		else
		{

			emblem_before_.emblem_detail.SetActive(false);
			emblem_before_.emblem_not_set.SetActive(true);

		}
		
		if(equip_param.IsSymbol() == true)
		{
			emblem_before_.icon_.SetActive(true);

			UserEquipParam icon_param = new UserEquipParam();
			icon_param.instance_id = 0;
			icon_param.id = equip_param.symbol[0].master_id;
			icon_param.level = equip_param.symbol[0].level;
			icon_param.rare = 1;
			icon_param.rack = 0;
			icon_param.skill_level = null;
			icon_param.status = 0;

			emblem_before_.icon_data_.id = icon_param.id;
			emblem_before_.icon_data_.equip = icon_param;

			emblem_before_.level_localizer_.InsertText = new string[]{icon_param.level.ToString()};
			emblem_before_.rarity_label_.text = icon_param.rare.ToString();
			mesage00_.text = "装着中の紋章は、強化石に変換されます。新しい紋章を装着しますか？";
			mesage01_.text = "獲得強化石";

			mesage02_.text =  string.Empty;
			num_.text = equip_param.symbol[0].CalcSellValue().Value.ToString();
		}
		else
		{
			// Without a symbol, the icon and all four message labels are cleared, leaving only the
			// warning text below.
			emblem_before_.icon_.SetActive(false);

			mesage00_.text =  string.Empty;
			mesage01_.text =  string.Empty;
			mesage02_.text =  string.Empty;
			num_.text =  string.Empty;
		}		

		// The warning text is set the same way in both branches.
		warning_.text = "変更を元に戻すことは出来ません。";


		DictionaryDataSystem dic_system = GameSystem.instance.data_system.dictionary_data_system;
		DictionarySymbol dic_symbol = dic_system.GetSymbolDictionary(in_symbol_id);

		emblem_after_.name_.text = dic_symbol.GetSymbolName();
		emblem_after_.info_.text = dic_symbol.GetSymbolFlavorText();
		emblem_after_.status_name_.text = dic_symbol.GetMainEffectName();
		emblem_after_.status_num_.text = dic_symbol.GetMainEffectValue(1, Seven.GetLevelMax(in_equip_id));

		// The new emblem shows no sub-effects. All three rows are blanked, but their row objects
		// keep whatever active state they already had.
		emblem_after_.param00_name_.text = string.Empty;
		emblem_after_.param00_num_.text = string.Empty;
		emblem_after_.param01_name_.text = string.Empty;
		emblem_after_.param01_num_.text = string.Empty;
		emblem_after_.param02_name_.text = string.Empty;
		emblem_after_.param02_num_.text = string.Empty;

		// The existing IconData and its equip object are overwritten in place as a level-1,
		// rarity-1 record for in_symbol_id. The level and rarity labels below read from it, so
		// both show 1.
		emblem_after_.icon_data_.id = in_symbol_id;
		emblem_after_.icon_data_.equip.instance_id = 0;
		emblem_after_.icon_data_.equip.id = in_symbol_id;
		emblem_after_.icon_data_.equip.level = 1;
		emblem_after_.icon_data_.equip.rare = 1;
		emblem_after_.icon_data_.equip.rack = 0;
		emblem_after_.icon_data_.equip.skill_level = null;
		emblem_after_.icon_data_.equip.status = 0;

		emblem_after_.level_localizer_.InsertText = new string[]{emblem_after_.icon_data_.equip.level.ToString()};
		emblem_after_.rarity_label_.text = emblem_after_.icon_data_.equip.rare.ToString();
	}

	IEnumerator openCoroutine()
	{
		is_open_ = false;
		
		body_.SetActive(true);
		mask_.SetActive(true);
		
		scale_anime_.play();
		alpha_anime_.play();
		
		while(true)
		{
			// Loops until both animations report their end, so the slower one decides when the
			// icons appear.
			if(scale_anime_.isEnd() == true && alpha_anime_.isEnd() == true)
			{
				break;
			}

			yield return null;
		}

		// Icons are activated and filled only after the animations, using the data set by init.
		// init must run before open, and each icon_data_.obj must be assigned.
		emblem_before_.icon_data_.obj.SetActive(true);
        emblem_before_.icon_data_.SetIcon();

		emblem_after_.icon_data_.obj.SetActive(true);
        emblem_after_.icon_data_.SetIcon();
		
		is_open_ = true;

		yield return null;
	}
	
	IEnumerator closeCoroutine()
	{
		is_close_ = false;
		
		scale_anime_.reverse();
		alpha_anime_.reverse();
		
		while(true)
		{
			if(scale_anime_.isEnd() == true && alpha_anime_.isEnd() == true)
			{
				break;
			}
			
			yield return null;
		}
		
		body_.SetActive(false);
		mask_.SetActive(false);
		
		is_close_ = true;

		yield return null;
	}
	
	public void open()
	{
		StartCoroutine( openCoroutine() );
	}
	
	public void close()
	{
		StartCoroutine( closeCoroutine() );
	}

	/// <summary>
	/// is_entry stays true until the caller writes false through its setter; push_cancel behaves
	/// the same way for is_cancel.
	/// </summary>
	public void push_entry()
	{
		is_entry_ = true;
	}

	public void push_cancel()
	{
		is_cancel_ = true;
	}
}
