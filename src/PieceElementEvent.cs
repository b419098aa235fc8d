/*
 * One cell of the piece list. SetData spawns a pooled icon for the recipe's exchange item with its
 * collider off. SetItemData then shows the held and needed counts and the can-synthesize label.
 * Taps pass the recipe to the owner's callback with type 1 (tap) or 2 (long tap). SetItemCount
 * subtracts need_count from the stored piece count after a restoration and refreshes the labels.
 */
using UnityEngine;

public class PieceElementEvent : MonoBehaviour
{
	private ElementCallBack call_back_;
	private UserItemParam   item_param_;
	private PieceRecipeData recipe_data_;
	private PoolSystem      pool_;
	private Transform       spawn_;
	[SerializeField]
	private Transform spawn_common_icon_;
	[SerializeField]
	private UILabel possible_label;
	[SerializeField]
	private LocalizeUILabel possible_localize_label_;
	[SerializeField]
	private UILabel item_count_label_;


	[SerializeField]
	private string possible_label_key_ = "piece_can_synthesized";
		

	public void SetData( PieceRecipeData recipe_data, ElementCallBack call_back )
	{
		// Despawns the icon from a previous SetData, because the scroll list calls SetData again
		// on reused cells.
		Reset();
		recipe_data_ = recipe_data;
		call_back_   = call_back;

		pool_ = GameSystem.instance.pool_system;

		//アイコンを呼び出し
		spawn_ = pool_.Spawn( "Menu", spawn_common_icon_, Vector3.zero, Quaternion.identity, this.transform );
		spawn_.localPosition = Vector3.zero;
		spawn_.localScale    = Vector3.one;

		var icon = spawn_.GetComponent<MenuCommonIcon>();
		var box  = icon.GetComponent<BoxCollider>();
		// The icon's own collider is disabled so taps reach this cell rather than the icon.
		box.enabled = false;

		icon.SetIcon( recipe_data_.exchange_item_id_, false);
		SetItemData();
	}


	private void TapElement()
	{
		if( call_back_ != null )
		{
			call_back_( this, recipe_data_, 1 );
		}
	}


	private void LongTapElement()
	{
		if( call_back_ != null )
		{
			call_back_( this, recipe_data_, 2 );
		}
	}


	private void Reset()
	{
		if( spawn_ != null )
		{
			pool_.Despawn( "Menu", spawn_, 0f );
			spawn_ = null;
		}
	}


	//システムメッセージが表示されたら引いておく
	public void SetItemCount()
	{
		// Uses item_param_ cached by the last SetItemData, so SetData must have run first; for
		// example, 12 held and 10 needed stores 2.
		GameSystem.instance.data_system.user_param.set_item_data( recipe_data_.piece_id_, item_param_.item_count - recipe_data_.need_count );
		SetItemData();
	} 


	//持っているオーブの数を表示
	//持っている数と必要なオーブの数を比べて合成可能か表示
	private void SetItemData()
	{
		item_param_ = GameSystem.instance.data_system.user_param.get_item_data( recipe_data_.piece_id_ );
		var item_count = item_param_.item_count;
		string item_str = string.Empty;

		// Counts above 999 display as "999+", but the comparison below still uses the real count.
		if( item_count > 999 )
		{
			item_str = "999+";
		}
		else
		{
			item_str = item_count.ToString();
		}

		if( item_count < recipe_data_.need_count )
		{
			// The colour markup tags show the held count in red when it is short, for example
			// "3/10" with 3 in red; the can-synthesize text is cleared.
			item_count_label_.text = "[FF0000]" + item_str + "[-]" + '/' + recipe_data_.need_count;
			possible_localize_label_.Key = null;
			possible_label.text = string.Empty;
		}
		else
		{
			item_count_label_.text       = item_str + '/' + recipe_data_.need_count;
			possible_localize_label_.Key = possible_label_key_;
		}
	}
}
