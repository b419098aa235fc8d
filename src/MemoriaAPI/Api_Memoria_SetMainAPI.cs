/*
 * Sends the memoria and symbol upgrade calls (set main pair, skill level-up, new-flag refresh,
 * dismantle, evolution, awakening, symbol power-up, favourite toggle) through MenuAPIBase
 * subclasses. Every Request sets the four GameSystem request flags and calls base.Initialize. It
 * then passes session_id with instance ids, counts or a dictionary kind to API_.Request. All
 * except the refresh call log their arguments through LogOnRequest first. The set-main and
 * favourite calls keep their target records in fields, so that their Success overrides can change
 * the cached user data in place before calling base.Success.
 */
using UnityEngine;
using System.Collections.Generic;
using SKU;
using WebClient;
using WebClient.API;
using WebClient.API.memoria;

namespace MemoriaAPI
{
	
	public class SetMainMemoriaAPI : MenuAPIBase<setMainResponse, setMainAPI>
	{
		/// <summary>
		/// These hold the pair passed to Request so that Success can flag them once the server
		/// accepts the change; both stay null until Request runs.
		/// </summary>
		private UserEquipParam new_main_costume_ = null;
		private UserEquipParam new_main_weapon_ = null;
		
		/// <summary>
		/// Both records are dereferenced for the log and the request, so neither may be null.
		/// </summary>
		public void Request ( UserEquipParam costume, UserEquipParam weapon )
		{
			
			GameSystem.instance.request_check_intimacy = true;
            GameSystem.instance.request_get_all_inventory = true;
            GameSystem.instance.request_get_package_list = true;
            GameSystem.instance.request_get_user_data = true;
            base.Initialize();
			
			LogOnRequest ( "cos_instance :" + costume.instance_id
				, "wp_instance  :" + weapon.instance_id 
				);

			new_main_costume_ = costume;
			new_main_weapon_ = weapon;

			API_.Request ( session_id, costume.instance_id, weapon.instance_id );
		}

		protected override void Success(setMainResponse response)
		{
			
			UserParam user_param = GameSystem.instance.data_system.user_param;
			
			// The current main costume and weapon are found by is_main in the cached lists and
			// cleared before the stored pair is set. Each list therefore ends with the new record
			// marked main, even when it was already the main one.
			UserEquipParam old_costume		  = user_param.costume_list.Find ( (UserEquipParam cos ) => cos.is_main );
			UserEquipParam old_weapon		  = user_param.weapon_list.Find  ( (UserEquipParam wp  ) =>  wp.is_main );
			
			old_costume.is_main = false;
			old_weapon .is_main = false;
			
			new_main_costume_.is_main = true;
			new_main_weapon_ .is_main = true;

			// The cached flags are switched before base.Success runs, so anything reached from it
			// already sees the new main pair.
			base.Success(response);
		}
	}

	public class SkillLevelupAPI : MenuAPIBase<skillLevelResponse, skillLevelAPI>
	{
		public void Request(UserEquipParam base_memoria)
		{
			
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			base.Initialize();
			
			LogOnRequest( "base instance id : " + base_memoria.instance_id
				, "By Material");
			// The dictionary kind comes from the base memoria's master id, not from any material.
			int kind = Seven.GetDictionaryKind(base_memoria.id);
			// This overload has no material record, so 0 fills the material instance id slot and
			// is paired with SkillupMode.BY_MATERIAL.
			API_.Request( session_id, base_memoria.instance_id, 0, (int)SkillupMode.BY_MATERIAL, kind);
		}

		public void Request ( UserEquipParam base_memoria, UserEquipParam material )
		{
			
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			base.Initialize();
			
			
			LogOnRequest ( "base instance id     : " + base_memoria.instance_id
				, "material instance id : " + material.instance_id );
			int kind = Seven.GetDictionaryKind(base_memoria.id);
			// With a material record, its instance id is sent instead and paired with
			// SkillupMode.BY_MASTER.
			API_.Request ( session_id, base_memoria.instance_id, material.instance_id, (int)SkillupMode.BY_MASTER ,kind );
		}

		protected override void LogResponse(skillLevelResponse response)
		{
			
			string result = "instance_id: " + response.equip_data.instance_id + "\n"
				+ "";
			
			// One log line is written per entry of the returned skill_level_list, using each
			// entry's ToString.
			foreach ( SetSkillLevel s in response.equip_data.skill_level_list )
			{
				result += "skill_lv   : " + s + "\n";
			}
			UnityEngine.Debug.Log( result );
		}
	}

    public class RefreshNewStatusAPI : MenuAPIBase<refreshNewResponse, refreshNewAPI>
    {
        public void Request()
        {
            GameSystem.instance.request_check_intimacy = true;
            GameSystem.instance.request_get_all_inventory = true;
            GameSystem.instance.request_get_package_list = true;
            GameSystem.instance.request_get_user_data = true;
            base.Initialize();
            // Only session_id is sent; there is no target record.
            API_.Request(session_id);
        }
    }

	public class DismantleAPI : MenuAPIBase<dismantleResponse, dismantleAPI>
	{
		public void Request ( List<long> costume_instance_ids, List<long> weapon_instance_ids )
		{
			
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			base.Initialize();

			// Both id lists become strings through Utility.ToCsvStr, and the same strings are
			// logged and sent, so the log matches the request.
			string cos_ids = Utility.ToCsvStr ( costume_instance_ids );
			string wp_ids  = Utility.ToCsvStr ( weapon_instance_ids );

			LogOnRequest ( "costume's instance ids : " + cos_ids
				, " weapon's instance ids : " + wp_ids
				);

			API_.Request ( session_id, cos_ids, wp_ids );
		}
	}

	public class EvolutionAPI : MenuAPIBase<evolutionResponse, evolutionAPI>
	{
		public void Request ( UserEquipParam base_memoria )
		{
			
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			base.Initialize();


			LogOnRequest ( "instance id : " + base_memoria.instance_id );
            int kind = Seven.GetDictionaryKind(base_memoria.id);
            API_.Request ( session_id, base_memoria.instance_id, kind );
		}
	}

	public class AwakeAPI : MenuAPIBase<awakeResponse, awakeAPI>
	{
		public void Request ( UserEquipParam base_memoria, List<UserEquipParam> materials )
		{
			
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			base.Initialize();
			
			int kind = Seven.GetDictionaryKind ( base_memoria.id );

			// Each material contributes its instance_id text to one CSV string, while the kind is
			// looked up from the base memoria alone.
			string material_str = Utility.ToCsvStr ( materials, (UserEquipParam memoria) => { return memoria.instance_id.ToString (); } );

			LogOnRequest ( "instance id : " + base_memoria.instance_id, "Material = " + material_str );
			API_.Request ( session_id, base_memoria.instance_id, material_str, kind );
		}
	}

	public class SymbolPowerupAPI : MenuAPIBase<symbolPowerUpResponse, symbolPowerUpAPI>
	{
		public void Request ( SymbolParam target_symbol, int powerup_times )
		{
			
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			base.Initialize();

			LogOnRequest ( "Symbol Instance id : " + target_symbol.instance_id );
            // Symbols always use the fixed DictionaryType.SYMBOL kind instead of one looked up
            // from a master id, and powerup_times is passed through unchanged.
            int kind = (int)DictionaryType.SYMBOL;
            API_.Request ( session_id, target_symbol.instance_id, powerup_times, kind );
		}
	}
	
	public class SetFavoriteAPI : MenuAPIBase<setFavoriteResponse, setFavoriteAPI>
	{

		/// <summary>
		/// Request sets this and Success reads it; the lock toggle applies to this record.
		/// </summary>
		UserEquipParam target_memoria_ = null;
		
		public void Request ( UserEquipParam target_memoria )
		{
			
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;
			base.Initialize();

			LogOnRequest ( "instance id : " + target_memoria.instance_id );
            int kind = Seven.GetDictionaryKind(target_memoria.id);

			target_memoria_ = target_memoria;

            API_.Request ( session_id, target_memoria.instance_id, kind );
		}

		protected override void Success(setFavoriteResponse response)
		{
			// The new lock state is not read from the response. The stored record's is_lock is
			// inverted instead, so false becomes true after one successful call.
			target_memoria_.is_lock = !target_memoria_.is_lock;
			base.Success (response);
		}
	}
	
}
