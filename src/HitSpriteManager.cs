/*
 * Shows a hit-count label and its number over a struck character, using four pooled label pairs.
 * Start builds the pools before the base class starts. Each pair is parented to its own empty
 * object under adjustTransform, and SetHitSprite moves that object to the target's projected
 * screen position. HitSpritelabelEnd hides every pair.
 */
using UnityEngine;


public class HitSpriteManager : BattleDamageBase {

	[SerializeField]
	Battle.UI.BattlUIActionLabel hit_sprite_label_prefab_;
	[SerializeField]
	Battle.UI.BattlUIActionLabel hit_num_sprite_label_prefab_;
	[SerializeField]
	protected Transform adjustTransform;

	Battle.UI.BattlUIActionLabel[] hit_label_	   = new Battle.UI.BattlUIActionLabel[4];
	Battle.UI.BattlUIActionLabel[] hit_num_label_ = new Battle.UI.BattlUIActionLabel[4];

	GameObject[]		parent_list_ = new GameObject[4];

	[SerializeField]
	DamageNumberColor color_pallet;

	int damage_character_number = 4;

	protected Vector3 hit_and_number_position = Vector3.zero;

	protected Transform[] targetTransform = new Transform[4];

	/// <summary>
	/// The pools are built before base.Start runs.
	/// </summary>
	protected override void Start () {
		InstanceHitNumberObject();
		base.Start();
	}
	void InstanceHitNumberObject() {
		
		// If either prefab is unassigned, no pools are built.
		if ( hit_sprite_label_prefab_ == null || hit_num_sprite_label_prefab_ == null ) {
			return;
		}

		for ( int i = 0; i < damage_character_number; i++ ) {
			
			Battle.UI.BattlUIActionLabel hitlabel		= UnityEngine.Object.Instantiate( hit_sprite_label_prefab_ );
			Transform				hitlabelobj	= hitlabel.cachedTransform;
			hitlabelobj.parent	  = adjustTransform;
			hitlabelobj.localScale = Vector3.one;
			hitlabelobj.gameObject.SetActive( false );
			hit_label_[i] = hitlabel;
			hit_label_[i].Init();

			Battle.UI.BattlUIActionLabel hit_num_label	  = UnityEngine.Object.Instantiate( hit_num_sprite_label_prefab_ );
			Transform				hitnumlabelobj = hit_num_label.cachedTransform;
			hitnumlabelobj.parent		= adjustTransform;
			hitnumlabelobj.localScale = Vector3.one;
			hitnumlabelobj.gameObject.SetActive( false );
			hit_num_label_[i] = hit_num_label;
			hit_num_label_[i].Init();

			// Each pair shares one parent object, so the pair moves as a unit and keeps the local
			// offsets set in SetHitSprite.
			GameObject parent = new GameObject();
			Transform parobj = parent.transform;
			parobj.parent		  = adjustTransform;
			parobj.localScale = Vector3.one;
			parobj.gameObject.SetActive( true );
			parobj.name = "hit_parent";
			parent_list_[i] = parent;

			hit_label_[i].transform.parent = parent_list_[i].transform;
			hit_num_label_[i].transform.parent = parent_list_[i].transform;
		}
	}
	
	void SetHitLabelPosition() {
		for ( int i = 0; i < damage_character_number; i++ ) {
			if ( targetTransform[i] != null ) {
				Vector3 pos = maya_camera.mayacamera.WorldToScreenPoint( targetTransform[i].position );

				// The offset is added in screen pixels before converting back to UI world space.
				// The result is passed through CheckOutScreenPosition with bounds 0.1 and 0.9.
				Vector3 label_position = ui_camera.ScreenToWorldPoint( pos + hit_and_number_position );
				label_position.z = 2.5f;//本当はui_cameraのnearにしたい
				parent_list_[i].transform.position = CheckOutScreenPosition( label_position, 0.1f, 0.9f );
			}
		}
	}

	void SetHitNumberPosition() {
		float camsize = 2.5f;
		// This gives an offset of 500 px right and 50 px down from the target's screen point.
		hit_and_number_position.x = 200.0f * camsize;
		hit_and_number_position.y = -50;
	}


	public void SetHitSprite ( Transform target, int hit_num ) {
		// Single hits show no label.
		if( hit_num <= 1 ) return;
		SetHitNumberPosition();


		int index = 0;
		// This picks the highest-numbered slot whose number label is inactive. If every slot is
		// active, index stays 0 and slot 0 is overwritten.
		for ( int i = 0; i < damage_character_number; i++ ) {
			if( hit_num_label_[i].gameObject.activeSelf == false ) index = i;
		}
		float size = 1.0f;
		targetTransform[index] = target;


		// The word sits 140 units to the right of the number within the shared parent.
		hit_label_[index].transform.localPosition = new Vector3(140, 0, 0);
		hit_label_[index].BasePositionReset();
		hit_label_[index].SetScale( size, size );
		hit_label_[index].setColor( color_pallet.HitStringColorTop ,color_pallet.HitStringColorBottom );
		hit_label_[index].gameObject.SetActive( true );

		hit_num_label_[index].Num = hit_num;
		hit_num_label_[index].transform.localPosition = new Vector3( 0, 0, 0 );
		hit_num_label_[index].BasePositionReset();
		hit_num_label_[index].SetScale( size, size );
		hit_num_label_[index].setColor( color_pallet.HitNumberColorTop ,color_pallet.HitNumberColorBottom );
		hit_num_label_[index].gameObject.SetActive( true );

		// Every pair's animation is restarted, not only the one just filled.
		for ( int i = 0; i < damage_character_number; i++ ) {
			hit_label_[i].play();
			hit_num_label_[i].play();
		}
		// Positions are computed once here and are not refreshed per frame, so labels stay put if
		// the target moves afterwards.
		SetHitLabelPosition();
	}

	public void HitSpritelabelEnd() {
		for ( int i = 0; i < damage_character_number; i++ ) {
			if ( hit_label_[i].gameObject.activeSelf == true ) {
				hit_label_[i].gameObject.SetActive( false );
			}
			if ( hit_num_label_[i].gameObject.activeSelf == true ) {
				hit_num_label_[i].gameObject.SetActive( false );
			}
		}
	}
}
