/*
 * Arrangement editor: a 7-by-4 grid of 28 board units, where each active character appears as a
 * pooled icon at its stored cell. Start registers the window with CharacterViewMain, hooks every
 * board unit to OnBoardTap and builds the icons. Each later enable rebuilds them and turns off the
 * view controller, which OnDisable turns back on. Tapping an icon selects that character. Tapping
 * a free board cell moves the selected character there and writes the cell to arrangement_service_
 * and change_character_, and the side buttons rotate it by 45 degrees. arrange_icon_list_ and
 * chara_locate_list_ are filled in the same order, so one index addresses both.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuViewArrangeWindow :MonoBehaviour {
    /// <summary>
    /// Index of the selected icon in both arrange_icon_list_ and chara_locate_list_; SetIcon only
    /// updates it when an icon belongs to select_character_id.
    /// </summary>
    private int arrange_select_index_;
		
	[SerializeField]
	private Transform arrange_charaicon_prefab_;
	private List<ArrangeCharaIcon> arrange_icon_list_ = new List<ArrangeCharaIcon> ();

	[SerializeField]
	private MenuPrefabBase menu_base_;

	[SerializeField]
	public MenuSelectUnit[] board_coordinate_list_ = new MenuSelectUnit[28];
	/// <summary>
	/// Board unit whose GameObject is hidden as the current selection; ChangeBoardActive shows the
	/// previous one again before hiding the next.
	/// </summary>
	private MenuSelectUnit current_select_unit_;
	private float arrange_icon_space_ = 80.0f;
	private List<CharaLocate> chara_locate_list_ = new List<CharaLocate>();

	private PoolSystem pool_;

	private CharacterViewMain main_;

	private bool is_start_;

	public void Start() {
		main_ = GameObject.Find ("CharacterViewMain").GetComponent<CharacterViewMain> ();
		main_.arrange_window = this;
		pool_ = GameSystem.instance.pool_system;
		SetCallBack (OnBoardTap);
		is_start_ = true;
		SetIcon ();
	}

	public void Reset(){
		foreach (var arrange_icon in arrange_icon_list_) {
			pool_.Despawn ("Menu", arrange_icon.transform);
		}
		arrange_icon_list_.Clear ();
	}

    void OnEnable()
    {
				// Board units hidden under icons in the last build are shown again before SetIcon
				// hides the occupied ones anew.
				foreach(MenuSelectUnit unit in board_coordinate_list_)unit.gameObject.SetActive (true);
				// The guard skips the first enable, which Unity runs before Start assigns main_
				// and pool_.
				if (is_start_) {
						main_.view_Controller_.enabled = false;
						SetIcon ();
				}
    }

    void OnDisable()
    {
				// main_ is still null if the window is disabled before Start has run.
				if (main_ != null) {
						main_.view_Controller_.enabled = true;
				}
				current_select_unit_ = null;
    }

	private void SetIcon(){
		Reset ();
		// Cleared along with the icons so the two parallel lists stay in step with the new spawn
		// order.
		chara_locate_list_.Clear ();
		int i=0;
		foreach (var chara in GameSystem.instance.data_system.user_param.character_param) {
			if (main_.change_character_.chara_active_dictionary_[chara.character_id]) {

						Transform obj = pool_.Spawn ("Menu", arrange_charaicon_prefab_, Vector3.zero, default(Quaternion), transform);
						CharaLocate locate = new CharaLocate ();
						int[] buffer = main_.arrangement_service_.GetCharacterPosition (chara.character_id);
						locate.SetXY (buffer [0], buffer [1]);
						chara_locate_list_.Add (locate);

						obj.localPosition = GetBoardPos (i);

						obj.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

						obj.gameObject.SetActive (true);

						ArrangeCharaIcon arrange_icon = obj.gameObject.GetComponent<ArrangeCharaIcon> ();
						arrange_icon.SetChara (chara.character_id);
						arrange_icon.SetCallBack (PrimaryPushUnit);
						arrange_icon.SetRotate (main_.change_character_.GetRotateAngle (chara.character_id));


                        MenuSelectUnit board_unit = null;

                        // The board unit under each occupied cell is hidden, so only free cells
                        // remain shown.
                        board_unit = board_coordinate_list_[GetBoardIndex(obj.localPosition.x, obj.localPosition.y)];
                        board_unit.gameObject.SetActive(false);

						if (chara.character_id == main_.change_character_.select_character_id) {
							arrange_icon.SetActive (true);
								arrange_select_index_ = i;
                                current_select_unit_ = board_unit;
						} else {
							arrange_icon.SetActive (false);
						}

						arrange_icon_list_.Add (arrange_icon);
						i++;
				}
		}
	}
	/// <summary>
	/// Selects the tapped icon, marks the board unit under it and makes that character active in
	/// mode_character_manager; i tracks the list position so arrange_select_index_ matches both
	/// parallel lists.
	/// </summary>
	public virtual void PrimaryPushUnit(ArrangeCharaIcon tap_unit)
	{
			int i = 0;
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004", false);
			foreach (var unit in arrange_icon_list_) {
					if (unit == tap_unit) {
							unit.SetActive (true);
							arrange_select_index_ = i;
							ChangeBoardActive (board_coordinate_list_ [GetBoardIndex (unit.transform.localPosition.x, unit.transform.localPosition.y)]);

							main_.mode_character_manager.SetActiveByCharaId (tap_unit.chara_id_);
					} else {
							unit.SetActive (false);
					}
					i++;
			}
	}
	public void PushOkButton()
	{
        GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
        menu_base_.NextState ("Back");
	}
	public void PushRightButton()
	{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0001",false);
			OnRotateRight ();
	}
	public void PushLeftButton()
	{
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0001",false);
			OnRotateLeft ();
	}

	public virtual void OnBoardTap(MenuSelectUnit tap_unit)
	{
			int i = 0;
			GameSystem.instance.sound_ctrl.PlaySE ("se_co_0004", false);
			foreach (var unit in board_coordinate_list_) {
					if (unit == tap_unit) {
							ChangeBoardActive (unit);
							int x = i % 7;
							int y = i / 7;

							// A move happens only when no character, the selected one included,
							// already holds the cell, so tapping an occupied cell only changes
							// which unit is marked.
							if (!IsExistIcon (x, y)) {
									chara_locate_list_[arrange_select_index_].SetXY(x,y);
									// The icon is placed from the updated locate entry, so SetXY
									// has to run first.
									arrange_icon_list_[arrange_select_index_].transform.localPosition=GetBoardPos(arrange_select_index_);
									int[] position=new int[]{x,y};
									int character_id=arrange_icon_list_[arrange_select_index_].chara_id_;
									main_.arrangement_service_.SetPosition(position,character_id);
									main_.change_character_.LocateChara(character_id,x,y);
							}
					} else {
							unit.SetActive (false);
					}
					i++;
			}
	}

	/// <summary>
	/// Marks the tapped unit, shows the previously hidden unit again and hides this one, so
	/// current_select_unit_ always tracks one board unit.
	/// </summary>
	public void ChangeBoardActive(MenuSelectUnit unit)
	{
			unit.SetActive (true);
            if (current_select_unit_ != null)
            {
                current_select_unit_.gameObject.SetActive(true);
            }
			current_select_unit_ = unit;

            unit.gameObject.SetActive(false);
	}

	/// <summary>
	/// Selects the icon for character_id and deselects the rest; the board unit under the selected
	/// icon becomes current_select_unit_ and is hidden.
	/// </summary>
	public void ChangeBoardActive(int character_id)
	{
		if (arrange_icon_list_ == null) return;

			for (int i = 0; i < arrange_icon_list_.Count; i++) {
					if (arrange_icon_list_[i].chara_id_==character_id) {
							arrange_icon_list_[i].SetActive(true);
                            if (current_select_unit_ != null)
                            {
                                current_select_unit_.gameObject.SetActive(true);
                            }
							current_select_unit_=board_coordinate_list_ [GetBoardIndex (arrange_icon_list_[i].transform.localPosition.x,arrange_icon_list_[i].transform.localPosition.y)];
                            current_select_unit_.gameObject.SetActive(false);
					} else {
							arrange_icon_list_[i].SetActive (false);
					}
			}
	}

	/// <summary>
	/// Maps the i-th locate entry to a local position 80 units per cell from (-230, -400): cell (2,
	/// 1) gives (-70, -320).
	/// </summary>
	private Vector3 GetBoardPos(int i) {
			return new Vector3(-230 + (chara_locate_list_ [i].GetX() ) * arrange_icon_space_,-400 + (chara_locate_list_ [i].GetY() )*arrange_icon_space_,0);
	}

	/// <summary>
	/// Reverses GetBoardPos by finding the board unit whose local position plus (-230, -160) equals
	/// the given position exactly; an icon at (-70, -320) matches a unit at (160, -160). Floats are
	/// compared with ==, and when no unit matches, index 0 is returned.
	/// </summary>
	private int GetBoardIndex(float x,float y) {
			Vector2 offset = new Vector2 (-230, -160);
			for (int i = 0; i < board_coordinate_list_.Length; i++) {
					Vector3 obj_pos = board_coordinate_list_ [i].transform.localPosition;
					if (obj_pos.x + offset.x == x) {
							if (board_coordinate_list_ [i].transform.localPosition.y + offset.y == y) {
									return i;
							}
					}
			}
			return 0;
	}
	/// <summary>
	/// Scans every entry, the selected icon included, without stopping early.
	/// </summary>
	private bool IsExistIcon(int x,int y) {
			bool is_hit = false;
			foreach (var locate in chara_locate_list_) {
					if (locate.GetX() == x && locate.GetY() == y) {
							is_hit = true;
					}
			}
			return is_hit;
	}

	/// <summary>
	/// Both rotations need arrange_select_index_ to be a valid index into arrange_icon_list_; after
	/// the 45-degree step, the icon is turned to the angle read back from change_character_.
	/// </summary>
	public void OnRotateLeft()
	{
        int chara_id = arrange_icon_list_[arrange_select_index_].chara_id_;
        main_.change_character_.RotateLeft(chara_id, 45f);
        arrange_icon_list_[arrange_select_index_].SetRotate(main_.change_character_.GetRotateAngle(chara_id));
	}
	public void OnRotateRight()
	{
        int chara_id = arrange_icon_list_[arrange_select_index_].chara_id_;
        main_.change_character_.RotateRight(chara_id, 45f);
        arrange_icon_list_[arrange_select_index_].SetRotate(main_.change_character_.GetRotateAngle(chara_id));
	}

	public void SetCallBack(SelectUnitCallBack func)
	{
		foreach (var board_cols in board_coordinate_list_) {
			board_cols.SetCallBack (func);
		}
	}
}
