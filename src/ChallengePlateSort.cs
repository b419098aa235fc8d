/*
 * Copies a list of challenge entries and returns the copy ordered by the current sort type. Init
 * selects the category order, the only type RunSort handles; any other type returns the copy in
 * input order. Sorting runs on an array through a non-generic IComparer that sort_type creates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//並び替え判別
public class ChallengePlateSort : MonoBehaviour
{
	private ChallengeSortType sort_type_;
	
	
	
	//ソート済みの配列
	protected List<ChallengeDisplayData> sort_list_ = new List<ChallengeDisplayData>();
	
	//初期化
	public void Init()
	{
		SetPlate( ChallengeSortType.Category );
	}
	
	
	public void SetPlate( ChallengeSortType in_sort_type )
	{
		sort_type_ = in_sort_type;
	}
	
	//配列のソート
	public List<ChallengeDisplayData> RunSort( List<ChallengeDisplayData> in_list ){
		// The input list is copied and never reordered in place. The returned list is sort_list_
		// itself, so the next RunSort call clears and refills a list the caller may still hold.
		sort_list_.Clear();
		foreach( ChallengeDisplayData indata in in_list ){
			sort_list_.Add( indata );
		}
		
		//初期ソートの後ソートタイプ判別　レアリティ、属性、カード名の数はidなどで代用可能を想定した
		switch( sort_type_ ){
		case ChallengeSortType.Category:
			sort_list_ = sort_type<ComparerCategory>( sort_list_ );
			break;
		}
		
		return sort_list_;
	}
	
	/* 汎用化 */
	protected List<ChallengeDisplayData> sort_type<SortType>( List<ChallengeDisplayData> in_list ) where SortType : System.Collections.IComparer, new()
	{
		ChallengeDisplayData[] sort_ary = in_list.ToArray();
		
		
		SortType sort_type = new SortType();

		Array.Sort( sort_ary, sort_type );
		
		var listData = new List<ChallengeDisplayData>( sort_ary );
		
		return listData;
	}
	
	public ChallengeSortType get_type_
	{
		get { return sort_type_; }
	}
	
	
	//カテゴリソート
	protected class ComparerCategory : System.Collections.IComparer
	{		
		public int Compare( object x, object y )
		{
			// Orders by sort_type_ first and by id_ on ties. Entries with sort_type_ 1 and 2 give
			// -1, so the first sorts earlier; equal sort_type_ with ids 5 and 3 give 2, so id 3
			// comes first.
			int ret = _compareCategory( x, y );
			
			if( ret == 0 )
			{
				ret = _campareId( x, y );
			}
			return ret;
		}
		
		private int _compareCategory( object x, object y )
		{
			var challenge_x = ( ChallengeDisplayData )x;
			var challenge_y = ( ChallengeDisplayData )y;
			
			return challenge_x.sort_type_ - challenge_y.sort_type_;
		}
		
		private int _campareId( object x, object y )
		{
			var challenge_x = ( ChallengeDisplayData )x;
			var challenge_y = ( ChallengeDisplayData )y;
			
			return challenge_x.id_ - challenge_y.id_;
		}
	}
}
