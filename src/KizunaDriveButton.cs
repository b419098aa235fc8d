/*
 * Battle button that spawns its fire effect once in Start, as a child keeping the prefab's local
 * transform and this object's layer, and that lights its halo while the gauge is full.
 */
using UnityEngine;

public class KizunaDriveButton : BattleUIBase
{
	[SerializeField]
	GameObject fire_effect_;

	[SerializeField]
	public UISprite halation_effect_;

	protected override void Start()
	{
		GameObject effect = GameObject.Instantiate( fire_effect_ );
		effect.transform.SetParent( transform, false );
		effect.transform.localScale = Vector3.one;
		Utility.SetLayerAll( effect.transform, gameObject.layer );

	}
	
	//キズナドライブが溜まっている時は光らせる.
	public void KizunaGaugeEnable( bool active )
	{
		// Toggles only the sprite component, so the object itself stays active.
		halation_effect_.enabled = active;
	}
}
