/*
 * Serves Lua source text from TextAssets assigned in the Inspector and grouped under names, so
 * callers can look scripts up by path. Every lookup first reduces the path to the part after its
 * last slash. It then scans the groups in list order and returns the first case-insensitive match,
 * either on a single asset name or on a group name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuaFileSystem : MonoBehaviour {

	[Serializable]
	public class LuaFileData {

		public string name = string.Empty;
		public List<TextAsset> lua_list = new List<TextAsset>();
	}

	[SerializeField]
	private List<LuaFileData> lua_data_list_ = new List<LuaFileData>();

	/// <summary>
	/// Logs every group name followed by each of its assets' names and full text.
	/// </summary>
	private void LuaDataLog () {

		foreach (LuaFileData data in lua_data_list_) {

			Debug.Log (data.name);

			foreach (TextAsset lua in data.lua_list) {
				
				Debug.Log (lua.name + ":" + lua.text);
			}
		}

	}

	public bool IsFile(string in_path) {

		string file_name = string.Empty;
		int last_pos = in_path.LastIndexOf("/");
		
		// Index 0 is excluded, so "/main" keeps its leading slash and is compared whole, while
		// "lua/main" becomes "main".
		if (last_pos  > 0) {
			file_name = in_path.Remove(0, last_pos + 1);
		}
		else {
			file_name = in_path;
		}

		foreach (LuaFileData data in lua_data_list_) {
			foreach (TextAsset lua in data.lua_list) {
				
				if (file_name.Equals (lua.name, StringComparison.CurrentCultureIgnoreCase)) {
					
					return true;
				}
			}
		}

		return false;
	}


	public string Read(string in_path) {
		
		string file_name = string.Empty;
		int last_pos = in_path.LastIndexOf("/");
		
		if (last_pos  > 0) {
			file_name = in_path.Remove(0, last_pos + 1);
		}
		else {
			file_name = in_path;
		}

		foreach (LuaFileData data in lua_data_list_) {
			foreach (TextAsset lua in data.lua_list) {

				if (file_name.Equals (lua.name, StringComparison.CurrentCultureIgnoreCase)) {

					return lua.text;
				}
			}
		}

		// A miss yields an empty string, which looks the same as an asset whose text is empty.
		return string.Empty;
	}

	public bool IsTag(string in_path) {

		string file_name = string.Empty;
		int last_pos = in_path.LastIndexOf("/");
		
		if (last_pos  > 0) {
			file_name = in_path.Remove(0, last_pos + 1);
		}
		else {
			file_name = in_path;
		}

		foreach (LuaFileData data in lua_data_list_) {
			
			if (file_name.Equals (data.name, StringComparison.CurrentCultureIgnoreCase)) {

				return true;
			}
		}

		return false;
	}

	public List<TextAsset> ReadTag(string in_path) {
		
		string file_name = string.Empty;
		int last_pos = in_path.LastIndexOf("/");
		
		if (last_pos  > 0) {
			file_name = in_path.Remove(0, last_pos + 1);
		}
		else {
			file_name = in_path;
		}

		foreach (LuaFileData data in lua_data_list_) {
			
			if (file_name.Equals (data.name, StringComparison.CurrentCultureIgnoreCase)) {

				// Returns the group's own list, not a copy; null when no group matches.
				return data.lua_list;
			}
		}

		return null;
	}
}
