/*
 * Keeps the cached costume and weapon lists in GameSystem's user_param in step with server
 * results. Update, replace and remove all go through FindIndexAndModify, which picks the list from
 * the record's kind_ and finds the entry by instance_id. Adding only picks the list and appends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebClient.API.memoria;
using WebClient.API.user;

namespace MemoriaAPI
{

	public class MemoriaApiUtil
	{
		public void UpdateUsersMemoria ( UserEquipParam latest_memoria_data )
		{
			FindIndexAndModify ( latest_memoria_data, ( List<UserEquipParam> memoria_list, int index ) =>
			{
				memoria_list[index] = latest_memoria_data;
			} );
		}

		public void ReplaceUsersMemoria ( UserEquipParam old_memoria, UserEquipParam new_memoria )
		{
			FindIndexAndModify ( old_memoria, ( memoria_list, index ) =>
			{
				memoria_list[index] = new_memoria;
			} );
		}

		public void RemoveUsersMemoria ( UserEquipParam removed_memoria )
		{
			FindIndexAndModify ( removed_memoria, ( memoria_list, index ) =>
			{
				memoria_list.RemoveAt ( index );
			} );
		}

		/// <summary>
		/// Any kind_ other than MemoriaKind.Costume is searched in weapon_list. With no matching
		/// instance id, an error is logged and the list is left as it was; with duplicate ids,
		/// FindIndex returns the first.
		/// </summary>
		private void FindIndexAndModify ( UserEquipParam find_memoria, Action<List<UserEquipParam>, int /*index*/> list_modification )
		{

			bool is_costume = find_memoria.kind_ == MemoriaKind.Costume;
			UserParam user_param = GameSystem.instance.data_system.user_param;
			
			List<UserEquipParam> memoria_list = is_costume
				                                    ? user_param.costume_list
				: user_param.weapon_list;
			
			int old_index = memoria_list.FindIndex ( ( UserEquipParam users_memoria ) =>
			{
				return users_memoria.instance_id == find_memoria.instance_id;
			} );

			if ( old_index >= 0 )
			{
				list_modification ( memoria_list, old_index );
			}
			else
			{
				Debug.LogError ( "Old memoria does not exist. latest instance id = "
				                 + find_memoria.instance_id );
			}

		}

		/// <summary>
		/// The record is appended without looking for an entry with the same instance id, so such a
		/// record would appear twice.
		/// </summary>
		public void AddUsersMemoria ( UserEquipParam earned_memoria )
		{

			bool is_costume = earned_memoria.kind_ == MemoriaKind.Costume;
			UserParam user_param = GameSystem.instance.data_system.user_param;
			
			List<UserEquipParam> memoria_list = is_costume
				                                    ? user_param.costume_list
				: user_param.weapon_list;

			memoria_list.Add ( earned_memoria );
		}
	}
}
