/*
 * Sorts recipes ascending by sort_number_, then by recipe_id_, and returns a new list, leaving the
 * input list unchanged. sort_type runs Array.Sort on an array copy with any IComparer that has a
 * parameterless constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PieceElementSort : MonoBehaviour
{
	public List<PieceRecipeData> RunSort( List<PieceRecipeData> in_list) 
	{
		var list = new List<PieceRecipeData>( in_list);
		list = this.sort_type<ComparerCategory>( list );
		return list;
	}


	protected List<PieceRecipeData> sort_type<SortType>( List<PieceRecipeData> in_list) where SortType : IComparer, new()
	{
		var temp = in_list.ToArray();
		SortType comparer = new SortType();
		Array.Sort( temp, comparer );
		var return_list = new List<PieceRecipeData>( temp );
		return return_list;
	}


	protected class ComparerCategory : IComparer
	{
		public int Compare( object x, object y ) 
		{
			var result = _compareCategory( x, y );

			//ソート番号が同じなら
			if( result == default( int ) )
			{
				//IDで比較
				result = _campareId( x, y );
			}

			return result;
		}

		//ソート番号を比較
		private int _compareCategory( object x, object y )
		{
			var a = (PieceRecipeData)x;
			var b = (PieceRecipeData)y;
			// Subtraction gives the order's sign; the list sets sort numbers to 0 or 1, which
			// cannot overflow.
			return a.sort_number_ - b.sort_number_;
		}

		//IDで比較
		private int _campareId( object x, object y ) 
		{
			var a = (PieceRecipeData)x;
			var b = (PieceRecipeData)y;
			return a.recipe_id_ - b.recipe_id_;
		}
	}
}
