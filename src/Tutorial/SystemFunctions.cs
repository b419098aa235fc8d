/*
 * Exposes the TutorialSystem Lua library. Its functions mostly record work rather than act:
 * IsSymbolUnlocked queues a check, and the party sort calls append to one prepare action.
 * PopConditionDelegate and PopPrepareDelegate hand that work to the caller and reset it, so the
 * next script call starts with nothing pending. SetInitiative is the exception: it writes its
 * order straight into the tutorial system's lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniLua;

namespace Tutorial
{
	public class SystemFunctions : Tutorial.ILuaLib
	{
		List<Func<bool>> condition_delegate_ = new List<Func<bool>>();
		Action prepare_delegate_;

		public TutorialFlag last_loaded_flag
		{
			get;
			private set;
		}

		#region Params

		public string lib_name
		{
			get
			{
				return "TutorialSystem";
			}
		}

		public int OpenLib(ILuaState lua)
		{
			lua.L_NewLib(new[] {
				new NameFuncPair( "IsSymbolUnlocked", IsSymbolUnlocked ),
				new NameFuncPair( "PartySortWeapon", PartySortWeapon ),
				new NameFuncPair( "PartySortCharacter", PartySortCharacter ),
                new NameFuncPair( "SetInitiative", SetInitiative ),
            } );

			// Returns 1 because the new library table is left on the Lua stack.
			return 1;
		}

		// Delegate Getters

		public Func<bool> PopConditionDelegate()
		{
			var ret_condition_delegate = new List<Func<bool>>(condition_delegate_);
			condition_delegate_ = new List<Func<bool>>();

			if(ret_condition_delegate.Count > 0)
			{
				// The combined check passes only if every queued check passes, and TrueForAll
				// stops at the first false; with nothing queued the result is always true.
				return () => { return ret_condition_delegate.TrueForAll( (Func<bool> dlg) => {return dlg();} ); };
			}
			else
			{
				return () => { return true; };
			}
		}
		#endregion

		#region LuaMethods
		int IsSymbolUnlocked(ILuaState lua)
		{
			condition_delegate_.Add(IsSymbolUnlocked);

			return 1;
		}
		
		bool IsSymbolUnlocked()
		{
			var user_param = GameSystem.instance.data_system.user_param;
			
			return user_param.content_open_status[ 2] != 0;
		}

		public Action PopPrepareDelegate()
		{
			var ret_prepare_delegate = prepare_delegate_;
			prepare_delegate_ = null;

			if(ret_prepare_delegate != null)
			{
				return ret_prepare_delegate;
			}
			else
			{
				return () => { };
			}
		}
		
		int PartySortCharacter(ILuaState lua)
		{
			var character_order = LuaUtility.ParamsToIntList(lua);

			// += chains the actions, so two sort calls in one Prepare both run, in the order they
			// were called.
			prepare_delegate_ += () => { GameSystem.instance.tutorial_system.ForcePartySortCharacter(character_order); };

			return 1;
		}

		int PartySortWeapon(ILuaState lua)
		{
			var weapon_order = LuaUtility.ParamsToStringList(lua);
			List<Weapon> enumed_weapon_order = new List<Weapon>();

			foreach(string weapon_name in weapon_order)
			{
				Weapon enumed_weapon;
				// Names that do not parse as a Weapon value are dropped instead of failing the
				// call.
				if(Utility.EnumTryParse(weapon_name, out enumed_weapon))
				{
					enumed_weapon_order.Add(enumed_weapon);
				}
			}

			prepare_delegate_ += () => { GameSystem.instance.tutorial_system.ForcePartySortWeapon(enumed_weapon_order); };

			return 1;
		}

        int SetInitiative(ILuaState lua)
        {
            TutorialSystem sys = GameSystem.instance.tutorial_system;
            // A true first argument selects the player lists, otherwise the enemy lists; the order
            // read from argument three onward replaces the list at the given index.
            List<List<int>> wts = lua.ToBoolean(1) ? sys.TUTORIAL_PLAYER_WTS : sys.TUTORIAL_ENEMY_WTS;
            int index = lua.L_CheckInteger(2);
            List<int> order = LuaUtility.ParamsToIntList(lua, 3);
            wts[index] = order;

            return 1;
        }
#endregion
    }
}
