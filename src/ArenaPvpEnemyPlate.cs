/*
 * Fills one opponent row in an arena list from an ArenaEnemyData and reports taps back to the list
 * that owns it. SetPlate stores two callbacks and a list index, and writes the rank, name and
 * score. It shows a medal value looked up from the player's own score, and spawns the costume and
 * weapon icons from the pool on the first call, reusing them on later calls. PushButton and
 * PushDetail pass the stored index to the matching callback, and SetWinLose decides whether the
 * row can still be pressed.
 */
using UnityEngine;

/// <summary>
/// The handler receives the tapped plate and the list_id given to SetPlate, so one handler can
/// serve every row of a list.
/// </summary>
public delegate void ArenaPvpEnemyPlateCallBack( ArenaPvpEnemyPlate in_plate, int in_number );

//-------------------------------------------------------------
/*!
	@brief	敵情報
*/
//-------------------------------------------------------------
public class ArenaPvpEnemyPlate : MenuPrefabBase
{
	//-------------------------------------------------------------
	private ArenaPvpEnemyPlateCallBack call_back_;
	/// <summary>
	/// This is kept apart from call_back_ so the detail tap and the main tap can go to different
	/// handlers.
	/// </summary>
	private ArenaPvpEnemyPlateCallBack detail_call_back_;
	private ArenaEnemyData data_;
	/// <summary>
	/// The index is echoed unchanged to both callbacks; the plate never reads it otherwise.
	/// </summary>
	private int list_id_;
	private PoolSystem pool_;

	//-------------------------------------------------------------
	[SerializeField] private UILabel rank_= null;
	[SerializeField] private UILabel name_ = null;
	[SerializeField] private UILabel score_ = null;
	[SerializeField] private UILabel prize_point_ = null;
	[SerializeField] private Transform costume_parent_ = null;
	[SerializeField] private Transform weapon_parent_ = null;
	[SerializeField] private Transform common_icon_prefab_ = null;

	[SerializeField] private BoxCollider button_col_ = null;
	[SerializeField] private GameObject button_obj_ = null;
	[SerializeField] private GameObject button_clear_obj_ = null;
	[SerializeField] private GameObject button_win_obj_ = null;
	[SerializeField] private GameObject button_lose_obj_ = null;
	
	//-------------------------------------------------------------
	private Transform weapon_icon_ = null;
	/// <summary>
	/// These stay null until the first SetPlate. After that they are kept, so a recycled plate only
	/// sets new icon ids.
	/// </summary>
	private Transform costume_icon_ = null;
	private MenuCommonIcon costume_common_icon= null;
	private MenuCommonIcon weapon_common_icon = null;

	//-------------------------------------------------------------
	public void SetPlate( int list_id, ArenaEnemyData data, ArenaPvpEnemyPlateCallBack call_back, ArenaPvpEnemyPlateCallBack detail_call_back )
	{
		// The pool is fetched again on every SetPlate, because the icon spawns below need it on
		// the first call.
		pool_             = GameSystem.instance.pool_system;
		call_back_        = call_back;
		detail_call_back_ = detail_call_back;
		list_id_          = list_id;
		data_             = data; 

		rank_.text  = data_.rank_.ToString();
		name_.text  = data_.name_;
		score_.text = data_.score_.ToString();

		DataSystem data_system = GameSystem.instance.data_system;

		// The lookup uses the local player's arena score, not this opponent's, so plates filled
		// while that score is unchanged all show the same medal value.
		DictionaryArenaRank rank_data = data_system.dictionary_data_system.GetArenaRankDictionary( data_system.arena_system.self_data.score );
		prize_point_.text = rank_data.medal.ToString();

		// The icon is spawned only once per plate and then parented under costume_parent_ with a
		// reset scale and position.
		if( costume_icon_ == null )
		{
			costume_icon_   = pool_.Spawn( "Menu", common_icon_prefab_, Vector3.zero, Quaternion.identity, costume_parent_ );
			costume_icon_.localScale = Vector3.one;
			costume_icon_.localPosition = Vector3.zero;
			costume_common_icon = costume_icon_.GetComponent<MenuCommonIcon>();

			// The component is added only when missing, so a pooled icon that already carries one
			// from an earlier use does not get a second.
			if( costume_common_icon.gameObject.GetComponent<MenuDragScrollView>() == null )
			{
				costume_common_icon.gameObject.AddComponent<MenuDragScrollView>();
			}
		}
		costume_common_icon.SetIcon( data_.armor_id_, false );

		if( weapon_icon_ == null )
		{
			weapon_icon_   = pool_.Spawn( "Menu", common_icon_prefab_, Vector3.zero, Quaternion.identity, weapon_parent_ );
			weapon_icon_.localScale = Vector3.one;
			weapon_icon_.localPosition = Vector3.zero;
			weapon_common_icon = weapon_icon_.GetComponent<MenuCommonIcon>();

			if( weapon_common_icon.gameObject.GetComponent<MenuDragScrollView>() == null )
			{
				weapon_common_icon.gameObject.AddComponent<MenuDragScrollView>();
			}
		}
		weapon_common_icon.SetIcon( data_.weapon_id_, false );

		// SetWinLose runs last, after the icons, so a finished opponent is shown with its icons
		// already set.
		SetWinLose( data_.win_, data_.lose_ );
	}
	//-------------------------------------------------------------
	public void PushButton()
	{
		if( call_back_ != null )
		{
			call_back_( this, list_id_ );
		}
	}
	//-------------------------------------------------------------
	public void PushDetail()
	{
		if( detail_call_back_ != null )
		{
			detail_call_back_( this, list_id_ );
		}
	}
	//-------------------------------------------------------------
	private void SetWinLose( bool in_win, bool in_lose )
	{
		// A win takes priority over a loss: with both flags true, the win object shows. Either
		// result hides the normal button and turns off the collider, so the row cannot be tapped.
		// The no-result branch leaves the win and lose objects as they were.
		if( in_win == true )
		{
			button_clear_obj_.SetActive( true );
			button_obj_.SetActive( false );
			button_win_obj_.SetActive( true );
			button_lose_obj_.SetActive( false );
			button_col_.enabled = false;
		}
		else if( in_lose == true )
		{
			button_clear_obj_.SetActive( true );
			button_obj_.SetActive( false );
			button_win_obj_.SetActive( false );
			button_lose_obj_.SetActive( true );
			button_col_.enabled = false;
		}
		else
		{
			button_clear_obj_.SetActive( false );
			button_obj_.SetActive( true );
			button_col_.enabled = true;
		}
	}
}
