/*
 * A draggable thumbnail for one character. SetCharaID stores the id and builds the sprite name.
 * When a drag is released, the icon asks the manager given by SetChangeCharacter to create that
 * character.
 */
using UnityEngine;

public class CharacterIcon : DragDropUnitBase {
	[SerializeField]protected UISprite icon_;
	public int character_id_;
	public ViewModeCharacterManager ccc_;
	protected override void OnDragDropRelease (GameObject surface) {
		ccc_.MakeChara (character_id_,0,0,null);
		base.OnDragDropRelease (surface);
	}
	protected override void OnDragDropStart () {
		base.OnDragDropStart ();
	}
	public void SetIcon(string icon_name)
	{
		icon_.spriteName = icon_name;
	}
	public void SetChangeCharacter(ViewModeCharacterManager ptr){
		ccc_ = ptr;
	}
	public void SetCharaID(int id){
		character_id_ = id;
		// The id is zero-padded to four digits, so id 7 gives common_thumbnail_chara_0007.
		SetIcon("common_thumbnail_chara_" + (id).ToString("D4"));
	}
}
