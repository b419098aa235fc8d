/*
 * Tracks which cells of a 7 by 4 grid are occupied and where each character id stands. Callers get
 * a free cell from GetInitialPosition, then record their choice with SetPosition. ReleasePosition
 * frees a character's cell and forgets the character. Positions are two-element {x, z} arrays, and
 * {-1,-1} means the id has no recorded position.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterViewArrangementService : MonoBehaviour
{
	private const int x_Length = 7;                           						// マス数 横
	private const int z_Length = 4;                           						// マス数 縦
	private const int init_x_pos = 2;                         						// 最初に置いていくポジション  横
	private const int init_z_pos = 1;                        						// 最初に置いていくポジション  縦

	/// <summary>
	/// Keeps the very array passed to SetPosition, not a copy, and GetCharacterPosition returns
	/// that same instance.
	/// </summary>
	private Dictionary<int, int[]> character_position_dictionary = new Dictionary<int, int[]>();				// キャラ配置情報
	private bool[,] grid_information = new bool[x_Length,z_Length];				// グリッドの情報

	// 指定したキャラクターの座標を返す
	public int[] GetCharacterPosition(int character_id){
		if(character_position_dictionary.ContainsKey(character_id)){
			return character_position_dictionary[character_id];	
		}
		return new[]{-1,-1};
	}
	// 置いていく座標を返す
	public int[] GetInitialPosition(){
		// The scan starts at (2,1) and moves right along row 1 only. For example, if (2,1) and
		// (3,1) are taken, it returns {4,1}. It never checks other rows or columns 0 and 1.
		int[] init_pos = new[]{init_x_pos,init_z_pos};
		// 空いている座標を探す
		while(grid_information[init_pos[0],init_pos[1]])init_pos[0]++;
		return init_pos;
	}
	// 座標を設定する(キャラを配置した時に使用してください)
	public void SetPosition(int[] pos, int character_id){
		// 今指定している座標はtrueにする
		grid_information[pos[0],pos[1]] = true;
		// 辞書にキーがあるかどうか
		if(character_position_dictionary.ContainsKey(character_id)){
			// false(空いている状態)に変える
			grid_information[character_position_dictionary[character_id][0],character_position_dictionary[character_id][1]] = false;
			// This matters when a character is set to the cell it already holds. Clearing the old
			// cell above would otherwise leave that cell marked free.
			grid_information[pos[0],pos[1]] = true;
			// 座標を更新する
			character_position_dictionary[character_id] = pos;
		}
		else{
			// 座標を登録する
			character_position_dictionary.Add(character_id, pos);
		}
	}
	// 座標があるキーの座標情報を解放する
	public void ReleasePosition(int character_id){
		if(character_position_dictionary.ContainsKey(character_id)){
			// Frees the cell before removing the entry. An id with no entry changes nothing.
			grid_information[character_position_dictionary[character_id][0],character_position_dictionary[character_id][1]] = false;
			character_position_dictionary.Remove(character_id);
		}
	}

	private void ResetGridInformation(){
		for(int i = 0; i < x_Length; i++){
			for(int j = 0; j < z_Length; j++){
				grid_information[i,j] = false;
			}
		}
	}
	void Start(){
		ResetGridInformation();
	}
}
