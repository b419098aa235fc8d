using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public static class Seven
{
	public enum TextPattern
	{
		Remained,
		Before,
	}

	/// 装備の辞書種別(GetDictionaryKindの値)
	public enum DicKind
	{
		COSTUME = (int)GameDefine.TYPE.ITEM_TYPE_COSTUME,
		WEAPON = (int)GameDefine.TYPE.ITEM_TYPE_WEAPON,
	}
	public const int DICTIONARY_KIND_EQUIP = (int)DicKind.COSTUME;
	public const int DICTIONARY_KIND_WEAPON = (int)DicKind.WEAPON;

    public static int GetDictionaryKind(int in_master_id)
    {
        string string_id = string.Format("{0:D9}", in_master_id);
        int efid = int.Parse(string_id.Substring(0, 2));

        return efid;
    }

    public static bool GetPieceFlag(int in_master_id)
    {
        string string_id = string.Format("{0:D9}", in_master_id);
        int pieceFlug = int.Parse(string_id.Substring(2, 2));

        bool hasKindFlag = false;
        if (pieceFlug == 12 || pieceFlug == 13)
        {
            hasKindFlag = true;
        }

        Debug.Log("GetPieceFlag( )------------------" + hasKindFlag);
        return hasKindFlag;
    }

    public static GameDefine.TYPE GetDictionaryKind_Enum( this int in_master_id )
    {
        return (GameDefine.TYPE)GetDictionaryKind( in_master_id );
    }

    public static bool IsStackable( int master_id )
    {
        return GetDictionaryKind( master_id ) == (int)GameDefine.TYPE.ITEM_TYPE_ITEM;
    }

    public static GameDefine.ITEM_KIND GetItemKind( int in_master_id )
    {
        if( GetDictionaryKind( in_master_id ) != (int)GameDefine.TYPE.ITEM_TYPE_ITEM )
        {
            return GameDefine.ITEM_KIND.ITEM_KIND_NULL;
        }

        string strEfid = in_master_id.ToString( "D9" ).Substring( 2, 2 );
        return (GameDefine.ITEM_KIND)(int.Parse( strEfid ));
    }

	public static string GetName(this int master_id)
	{
        Func<string, string> func_get_text = (key) =>
        {
            TextManager.TextData data = GameSystem.instance.text_manager.GetTextData(key);
            return data == null ? string.Empty : data.text;
        };

		switch(GetDictionaryKind(master_id))
		{
			case (int)GameDefine.TYPE.ITEM_TYPE_CHARACTER:{ return GetCharaFullName(master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_COSTUME:{ return func_get_text("character_cos_name_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_WEAPON:{ return func_get_text("character_wp_name_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_ITEM:{ return func_get_text("item_name_" + master_id); }
            case (int)GameDefine.TYPE.ITEM_TYPE_DEBRIS_ITEM: { return func_get_text("item_name_" + master_id); }
            case (int)GameDefine.TYPE.ITEM_TYPE_SKILL:{ return func_get_text("skill_name_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_ABILITY:{ return func_get_text("ability_name_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_SYMBOL:{ return func_get_text("symbol_name_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_ACCESSORY:{ return func_get_text("accessory_name_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_PRESENT_CHARACTER:{ return func_get_text("present_pose_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_LOGIN_ITEM:{ return func_get_text("login_item_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_PASSIVE: { return func_get_text("passive_name_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_SUMMON: { return GameSystem.instance.data_system.dictionary_data_system.GetSummonDictionary(master_id).name; }
			default:{ return string.Empty; }
		}
	}

	public static string GetFlavor(int master_id, int level = 0)
	{
        Func<string, string> func_get_text = (key) =>
        {
            TextManager.TextData data = GameSystem.instance.text_manager.GetTextData(key);
            return data == null ? string.Empty : data.text;
        };

		switch(GetDictionaryKind(master_id))
		{
			case (int)GameDefine.TYPE.ITEM_TYPE_COSTUME : { return func_get_text("character_cos_flavor_text_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_WEAPON: { return func_get_text("character_wp_flavor_text_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_ITEM: { return func_get_text("item_flavor_text_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_SKILL: { return level == 0 ? func_get_text("skill_flavor_text_" + master_id) : func_get_text("skill_flavor_text_" + master_id + "_" + level); }
			case (int)GameDefine.TYPE.ITEM_TYPE_PASSIVE: { return level == 0 ? func_get_text("passive_flavor_text_" + master_id) : func_get_text("passive_flavor_text_" + master_id + "_" + level); }
			case (int)GameDefine.TYPE.ITEM_TYPE_ABILITY: { return level == 0 ? func_get_text("ability_flavor_text_" + master_id) : func_get_text("ability_flavor_text_" + master_id + "_" + level); }
			case (int)GameDefine.TYPE.ITEM_TYPE_SYMBOL: { return func_get_text("symbol_flavor_text_" + master_id); }
			case (int)GameDefine.TYPE.ITEM_TYPE_SUMMON: { return func_get_text("summon_flavor_text_" + master_id); }

			default: { return string.Empty; }
		}
	}

	public static string GetSkillFlavor(int master_id, int skill_level)
	{
		Func<string, string> func_get_text = (key) =>
		{
			TextManager.TextData data = GameSystem.instance.text_manager.GetTextData(key);
			return data == null ? string.Empty : data.text;
		};

		switch(GetDictionaryKind(master_id))
		{
            case (int)GameDefine.TYPE.ITEM_TYPE_SKILL: { return func_get_text("skill_flavor_text_" + master_id + "_" + skill_level); }
            case (int)GameDefine.TYPE.ITEM_TYPE_PASSIVE: { return func_get_text("passive_flavor_text_" + master_id + "_" + skill_level); }
			case (int)GameDefine.TYPE.ITEM_TYPE_ABILITY: { return func_get_text("ability_flavor_text_" + master_id + "_" + skill_level); }

			default: { return string.Empty; }
		}
	}

	public static string GetCharaFullName(int master_id)
	{
		TextManager text_manager = GameSystem.instance.text_manager;
		TextManager.TextData data = null;
		switch(GetDictionaryKind_Enum(master_id))
		{
			case GameDefine.TYPE.ITEM_TYPE_COSTUME:
			{
				int chara_id = GetCharacterId_Short(master_id);
				data = text_manager.GetTextData("character_full_name_" + chara_id.ToString("D2"));
				return data == null ? string.Empty : data.text;
			}
			case GameDefine.TYPE.ITEM_TYPE_CHARACTER:
			{
				data = text_manager.GetTextData("character_full_name_" + (master_id % 100).ToString("D2"));
                return data == null ? string.Empty : data.text;
            }
            default: { return string.Empty; }
		}
	}

	public static int GetLevelMax(int master_id)
	{
		DictionaryDataSystem data_system = GameSystem.instance.data_system.dictionary_data_system;
		int max = 1;
		switch(GetDictionaryKind(master_id))
		{
			case (int)GameDefine.TYPE.ITEM_TYPE_SYMBOL: { DictionaryRarityLevel rarity = data_system.GetRarityLevelDictionary((int)GameDefine.TYPE.ITEM_TYPE_SYMBOL); DictionarySymbol symbol = data_system.GetSymbolDictionary(master_id); if(symbol.symbol.rarity <= rarity.max_level.Count) { max = rarity.max_level[symbol.symbol.rarity - 1]; } break; }
			case (int)GameDefine.TYPE.ITEM_TYPE_SKILL: { max = data_system.GetMotionAttackData(master_id).max_level_; break; }
			case (int)GameDefine.TYPE.ITEM_TYPE_PASSIVE: { max = data_system.GetPassiveActionMotion(master_id).max_level_; break; }
			case (int)GameDefine.TYPE.ITEM_TYPE_ABILITY: { max = data_system.GetAbilityDictionary(master_id).max_level; break; }
		}
		return max;
	}
	
    

	public static string ConvertUnixTimeToTime(int time, TextPattern pattern)
	{
		TextManager info_text = GameSystem.instance.text_manager;
		TextManager.TextData info_data = null;

		string text_min = string.Empty;
		string text_hour = string.Empty;
		string text_day = string.Empty;
		string text_other = string.Empty;

		int min = 60;
		int hour = min * 60;
		int day = hour * 24;

		switch(pattern)
		{
			case TextPattern.Remained:
				{
					text_min = "convert_min_pattern_remained";
					text_hour = "convert_hour_pattern_remained";
					text_day = "convert_day_pattern_remained";
					text_other = "convert_other_pattern_remained";
					break;
				}

			case TextPattern.Before:
				{
					text_min = "convert_min_pattern_before";
					text_hour = "convert_hour_pattern_before";
					text_day = "convert_day_pattern_before";
					text_other = "convert_other_pattern_before";
					break;
				}

		}

		if(time >= day)
		{
			info_data = info_text.GetTextData(text_day);
			return string.Format(info_data.text, time / day);
		}
		else if(time >= hour)
		{
			info_data = info_text.GetTextData(text_hour);
			return string.Format(info_data.text, time / hour);
		}
		else if(time >= min)
		{
			info_data = info_text.GetTextData(text_min);
			return string.Format(info_data.text, time / min);
		}
		info_data = info_text.GetTextData(text_other);
		return info_data.text;
    }

	public static string ConvertUnixTimeToDate(int time)
	{
		TextManager info_text = GameSystem.instance.text_manager;
		System.DateTime date = fromUnixTime(time);
		string text = string.Empty;
		text += date.Month.ToString() + info_text.GetTextData("month").text;
		text += date.Day.ToString() + info_text.GetTextData("day").text;
		return text;
	}

	public static DateTime fromUnixTime(long in_unix_time)
	{
		DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); 
		return UNIX_EPOCH.AddSeconds(in_unix_time).AddHours(9);
	}


    static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static int FromDateTime(DateTime dateTime)
    {
	    var diff = dateTime.ToUniversalTime() - UNIX_EPOCH;
	    return (int)diff.TotalSeconds;
    }

	public static string MakeWebViewURL( string file_name )
	{
        string assetbundle_url = GameSystem.instance.data_system.info_url + "webview/ja/";
        return Path.Combine(assetbundle_url, file_name);
	}
	
	#region Costume
	public static int GetCharacterId_Full(UserEquipParam equip_param)
	{
		return GetCharacterId_Full(equip_param.id);
	}

	public static int GetCharacterId_Full(this int costume_master_id)
	{
		DictionaryDataSystem data_system = GameSystem.instance.data_system.dictionary_data_system;
		DictionaryCostume dict_data = data_system.GetCostumeDictionary(costume_master_id);
		return dict_data.character_id_;
	}

	public static int GetCharacterId_Short(DictionaryCostume dict_data_costume)
	{
		return dict_data_costume.character_id_ % 100;
	}

	public static int GetCharacterId_Short(this UserEquipParam equip_param)
	{
		return GetCharacterId_Full(equip_param) % 100;
	}

	public static int GetCharacterId_Short(int costume_master_id)
	{
		string str_master_id = string.Format("{0:D9}", costume_master_id);
		string strChara = str_master_id.Substring(3, 3);
		return int.Parse(strChara);
	}
	public static string GetAuthIdFilePath()
	{
        string path = UtilityIO.getLocalPath();
		path = path.Remove(path.LastIndexOf("/"), path.Length - path.LastIndexOf("/"));
		path = path.Remove(path.LastIndexOf("/"), path.Length - path.LastIndexOf("/"));
		path = path.Remove(path.LastIndexOf("/"), path.Length - path.LastIndexOf("/"));
		path += "/";
        return path;
	}

    public static bool CheckAndroidPermission(string permission)
    {
#if UNITY_ANDROID && !UNITY_EDITOR
		using (var UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (var activity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
		using (var PermissionClass = new AndroidJavaClass("android.support.v4.content.ContextCompat"))
		{
			int permissionCheck = PermissionClass.CallStatic<int>("checkSelfPermission", activity, permission);
			if (permissionCheck == (int)GameDefine.RECORD_AUDIO_PERMISSION_TYPE.PERMISSION_GRANTED )
			{
				return true;
			}
		}
		return false;
#else
        return true;
#endif
    }
	#endregion

	public static GameObject Instantiate(GameObject original, Transform parent)
	{
		GameObject obj = UnityEngine.Object.Instantiate(original);
		Parenting(obj.transform, parent);
		return obj;
	}

	public static T Instantiate<T>(T original, Transform parent) where T : Component
	{
		T obj = UnityEngine.Object.Instantiate(original);
		Parenting(obj.transform, parent);
		return obj;
	}

	static private void Parenting(Transform child, Transform parent)
	{
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localScale = Vector3.one;
		child.localRotation = Quaternion.identity;
	}
	public static int GetTeamCombatPower(Team party_equip)
	{
		int combat = 0;

		for(int i = 0; i < party_equip.weapons.Count; ++i)
		{
			long charaId;
			if(party_equip.costumes[i] != null)
			{
				charaId = GetCharacterId_Full(party_equip.costumes[i]);
				combat += party_equip.costumes[i].GetCombatPower(charaId);
			}else{
				charaId = -1;
			}

			if(party_equip.weapons[i] != null)
			{
				combat += party_equip.weapons[i].GetCombatPower(charaId);
			}
		}
		return combat;
	}

    static int GrownLinkLevel( UserEquipParam owner_equip )
    {
        int level = 1;
        DictionaryDataSystem data_system = GameSystem.instance.data_system.dictionary_data_system;

        if( owner_equip.rack >= data_system.GetMagicNumberDictionary( 68 ).magic_namber_num )
        {
            level++;
        }

        if( owner_equip.rack >= data_system.GetMagicNumberDictionary( 69 ).magic_namber_num )
        {
            level++;
        }

        if( owner_equip.rack >= data_system.GetMagicNumberDictionary( 70 ).magic_namber_num )
        {
            level++;
        }

        if( owner_equip.rack >= data_system.GetMagicNumberDictionary( 71 ).magic_namber_num )
        {
            level++;
        }

        return level;
    }

    public static int ToSkillLevel( GameDefine.LINK_EFFECT_DATA_TYPE type, UserEquipParam owner_equip )
    {
        switch( type )
        {
            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_WEAPON_LIMIT_BREAK:
            {
                if( owner_equip.kind_ != MemoriaKind.Weapon )
                {
                    return 1;
                }

                return GrownLinkLevel( owner_equip );
            }

            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_COSTUME_LIMIT_BREAK:
            {
                if( owner_equip.kind_ != MemoriaKind.Costume )
                {
                    return 1;
                }

                return GrownLinkLevel( owner_equip );
            }

            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_WEAPON_LEVEL_1:
            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_WEAPON_LEVEL_2:
            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_WEAPON_LEVEL_3:
            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_WEAPON_LEVEL_4:
            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_WEAPON_LEVEL_5:
            {
                return (int)type - 30000;
            }

            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_COSTUME_LEVEL_1:
            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_COSTUME_LEVEL_2:
            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_COSTUME_LEVEL_3:
            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_COSTUME_LEVEL_4:
            case GameDefine.LINK_EFFECT_DATA_TYPE.SKILL_COSTUME_LEVEL_5:
            {
                return (int)type - 20000;
            }

            default:
            {
                return 0;
            }
        }
    }
    public static int GetSummonSkillLevel(int limit_value)
    {
        int level = 1;

        if (GameSystem.instance.data_system.dictionary_data_system.GetMagicNumberDictionary(80).magic_namber_num <= limit_value)
        {
            ++level;
        }
        if (GameSystem.instance.data_system.dictionary_data_system.GetMagicNumberDictionary(81).magic_namber_num <= limit_value)
        {
            ++level;
        }
        if (GameSystem.instance.data_system.dictionary_data_system.GetMagicNumberDictionary(82).magic_namber_num <= limit_value)
        {
            ++level;
        }
        if (GameSystem.instance.data_system.dictionary_data_system.GetMagicNumberDictionary(83).magic_namber_num <= limit_value)
        {
            ++level;
        }

        return level;
    }

    public class ID_Kind
    {
        public static readonly int kDigit_MasterKind  = 10000000;
        public static readonly int kDigit_ItemKind    = 100000;

        /// メモリアのインスタンスID(空きスロットは0)
        public enum CostumeInstance
        {
            Empty = 0,
        }

        public static GameDefine.STILL_TYPE ToStillType(int still_master_id)
        {
            var n = still_master_id / kDigit_ItemKind;
            return (GameDefine.STILL_TYPE)(n - 2500);
        }

        public static int StillToItemMasterID(int still_master_id)
        {
            var original_id = still_master_id - (kDigit_MasterKind * 25);
            var item_kind   = kDigit_MasterKind * (int)GameDefine.TYPE.ITEM_TYPE_ITEM;
            var offset      = kDigit_ItemKind * 20;
            return item_kind + offset + original_id;
        }

        public class Mission
        {
            public static int ReturnTypeNumber(int mission_id)
            {
                return int.Parse(mission_id.ToString().Substring(2, 1));
            }

            public static int ReturnStoryNumber(int mission_id)
            {
                return int.Parse(mission_id.ToString().Substring(3, 2));
            }

            public static int ReturnChapterNumber(int mission_id)
            {
                return int.Parse(mission_id.ToString().Substring(5, 2));
            }

            public static int ReturnSectionNumber(int mission_id)
            {
                return int.Parse(mission_id.ToString().Substring(7, 2));
            }

            public static int ReturnResourceNumber(int mission_id)
            {
                return int.Parse(mission_id.ToString().Substring(0, 7));
            }

            public static int ReturnEventNumber(int mission_id)
            {
                return int.Parse(mission_id.ToString().Substring(3, 4));
            }
        }
    }

    public class ResourcePath
    {
        static string ToStillFolder(GameDefine.STILL_TYPE still_type)
        {
            switch ( still_type )
            {
                case GameDefine.STILL_TYPE.STILL_TYPE_STORY:      return "Story/";
                case GameDefine.STILL_TYPE.STILL_TYPE_SPEEDRUN:   return "Event/";
                case GameDefine.STILL_TYPE.STILL_TYPE_COSTUME:    return "Costume/";
            }
            return string.Empty;
        }

        public static KeyValuePair<string, string> ToStillTextureLocation(int still_master_id)
        {
            var folder_path = "AssetBundle/Still/" + ToStillFolder(ID_Kind.ToStillType(still_master_id));
            var file_name   = "still_l_" + still_master_id;
            return new KeyValuePair<string, string>(folder_path, file_name);
        }

        public static KeyValuePair<string, string> ToStillAdvLocation(int still_master_id)
        {
            var folder_path = "data/still/" + ToStillFolder(ID_Kind.ToStillType(still_master_id));
            var file_name = string.Format("still_{0}.event.txt", still_master_id);
            return new KeyValuePair<string, string>(folder_path, file_name);
        }

        public static KeyValuePair<string, string> ToMissionChapterBannerLocation(int mission_master_id)
        {
            var res_id = ID_Kind.Mission.ReturnResourceNumber(mission_master_id).ToString();

            string folder, file;

            if(ID_Kind.Mission.ReturnTypeNumber(mission_master_id) != 4)
            {
                folder = "AssetBundle/Banner/MissionBanners/ChapterAndADV/event/";
                file = "chapter_event_" + res_id;
            }else{
                folder = "AssetBundle/Banner/MissionBanners/ChapterAndADV/advent/";
                file = "chapter_advent_" + res_id;
            }
            return new KeyValuePair<string, string>(folder, file);
        }
    }
}
