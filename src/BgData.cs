/*
 * Loads a comma-separated text table into records of index, atlas name and sprite name. load
 * starts a coroutine that requests file_name plus ".txt" and waits until loadText marks the
 * request done; loadEnd parses the same format from another parameter type. is_load turns true
 * once parsing finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// BGデータ管理.
/// </summary>
public class BgData : MonoBehaviour
{
	public class Param
	{
		public int		index_;
		public string	name_atlas_;
		public string	name_sprite_;
	}
	private bool is_load_ = false;
	private List<Param> param_ = new List<Param>();
	public bool is_load{ get{ return is_load_; } }
	public List<Param> param{ get{ return param_; } }

	public void load( string file_path, string file_name )
	{
		StartCoroutine(loadCoroutine( file_path, file_name ));
	}

	IEnumerator loadCoroutine( string file_path, string file_name )
	{
		is_load_ = false;
		yield return null;
		var game_system = GameSystem.instance;
		var data = new AssetsDataLoad.AssetsData(){ path = file_path , name = file_name + ".txt", is_platform = false , callback=loadText , is_end = false };
		StartCoroutine(game_system.assets_data_load.loadText( data ));

		while( true )
		{
			if( data.is_end  )
			{
				break;
			}
			yield return null;
		}

		is_load_ = true;
		yield return null;
	}
	
	public void loadText( AssetsDataLoad.AssetsData in_data )
	{
		var sp = in_data.text.Split(',');
		// Fields are read three at a time, and the bound skips the one empty element left by a
		// trailing comma. For example, "1,a,b,2,c,d," splits into 7 elements and gives two
		// records.
		for( int i=0; i<sp.Length-1; i+=3 ) 
		{
			Param pm = new Param();
			pm.index_ = Utility.intParse(sp[i+0]);
			pm.name_atlas_ = sp[i+1];
			pm.name_sprite_ = sp[i+2];

			// Records are appended to the existing list, so loading twice keeps both sets.
			param_.Add( pm );
		}
		in_data.is_end = true;
	}

	public void loadEnd( AssetsDataLoad.AssetsParam in_param )
	{
		var text = in_param.text;
		var sp = text.Split(',');
		for( int i=0; i<sp.Length-1; i+=3 ) 
		{
			Param pm = new Param();
			pm.index_ = Utility.intParse(sp[i+0]);
			pm.name_atlas_ = sp[i+1];
			pm.name_sprite_ = sp[i+2];

			param_.Add( pm );
		}
		is_load_ = true;
	}
}
