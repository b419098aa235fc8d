/*
 * Loads a tutorial's list of assets and then the assets themselves, reporting progress along the
 * way. load reads a comma-separated text file from data/tutorial/ through AssetsDataLoad, whose
 * callback CreateTutorialData fills tutorial_data_; is_load is set once the read has finished.
 * loadAssets is meant to run after that: it starts one download per entry and counts finished ones
 * into loading_count_ until is_load_assets is set. Outside code can add to the counts through the
 * two additional_ properties, which loading_count and loading_max include.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tutorial
{
	public class TutorialDataCtrl : MonoBehaviour
	{
		/// <summary>
		/// Once more than this many loads are in flight, loading pauses until all of them finish.
		/// </summary>
		const int					LOAD_MAX = 5;
		
		bool						is_load_ = false;
		bool						is_load_assets_ = false;
		int							loading_count_ = 0;
		int							loading_max_ = 0;
		
		TutorialData				tutorial_data_ = new TutorialData();
		
		//property
		public bool	is_load{ get{ return is_load_; } }
		public bool	is_load_assets{ get{ return is_load_assets_; } }
		
		//read
		//TutotialData設定
		void	CreateTutorialData( AssetsDataLoad.AssetsData in_data )
		{
			tutorial_data_.name = in_data.name;
			tutorial_data_.list.Clear();
			
			// Each entry has five fields: index, category, path, name and the platform flag. The
			// loop stops at Length - 1 to skip the empty element after a trailing comma. For
			// example, "1,a,p,n,true," splits into 6 elements, one entry is read, and data_count
			// reaches 5.
			string[] file_datas = in_data.text.Split(',');
			int	data_count = 0;
			while( data_count < ( file_datas.Length - 1 ) )
			{
				TutorialParam	param = new TutorialParam();
				param.index			= Utility.intParse(		file_datas[data_count++] );
				param.category		= 						file_datas[data_count++] ;
				param.path			= 						file_datas[data_count++] ;
				param.name			= 						file_datas[data_count++] ;
				param.platform		= Utility.boolParse(	file_datas[data_count++] );
				
				tutorial_data_.list.Add( param );
			}
			
			// The entry count becomes the progress total for loadAssets.
			loading_max_ = tutorial_data_.list.Count;
			loading_count_ = 0;
		}
		
		public int			loading_count { get{ return loading_count_ + additional_loaded_count_; } }
		public int			loading_max { get{ return loading_max_ + additional_waitings_to_be_loaded_; } }
		
		//ロード処理
		IEnumerator	loadCoroutine( string in_name )
		{
			is_load_ = false;
			List< AssetsDataLoad.AssetsData >	data_list = new List< AssetsDataLoad.AssetsData > (){new AssetsDataLoad.AssetsData(){ path = "data/tutorial/" , name = in_name , is_platform = false , callback = CreateTutorialData }};
			foreach( var data in data_list )
			{
				StartCoroutine( GameSystem.instance.assets_data_load.loadText( data ));
			}
			
			
			yield return null;
			
			while( true )
			{
				bool	is_end = true;
				foreach( var data in data_list )
				{
					if ( data.is_end == false )
					{
						is_end = false;
					}
				}
				
				if ( is_end == true )
					break;
				
				yield return null;
			}
			
			is_load_ = true;
			
			yield return null;
		}
		
		
		
		IEnumerator	loadAssetsCoroutine()
		{
			is_load_assets_ = false;
			loading_count_ = 0;
			
			AssetsDataLoad	assets_data_load = GameSystem.instance.assets_data_load;
			
			int		load_cnt = 0;
			List< AssetsDataLoad.AssetsData >	data_list = new List< AssetsDataLoad.AssetsData >();
			foreach( var param in tutorial_data_.list )
			{
				//ダウンロード番号先行処理
				AssetsDataLoad.AssetsData data = null;
				if ( param.platform == true )
				{
					//ダウンロード
					data = new AssetsDataLoad.AssetsData(){ path = param.path , name = param.name , is_platform = true , loadcall = assets_data_load.downloadAsset };
				}
				else
				{
					//ファイルか
					data = new AssetsDataLoad.AssetsData(){ path = param.path , name = param.name , is_platform = false, loadcall = assets_data_load.downloadText };
				}
				StartCoroutine( data.loadcall( data ) );
				data_list.Add( data );

				yield return null;
				
				load_cnt++;
				// Starting the sixth load triggers a wait until the list is empty, with one
				// finished load removed per frame; the next batch starts after that.
				if ( data_list.Count > LOAD_MAX )
				{
					while( true )
					{
						if ( data_list.Count <= 0 )
							break;
						
						foreach( var i in data_list )
						{
							if ( i.is_end == true )
							{
								// Breaks right after Remove, since changing the list would break
								// the foreach enumeration.
								data_list.Remove( i );
								load_cnt--;
								
								loading_count_++;
								break;
							}
						}
						
						yield return null;
					}
				}
			}
			
			//ロード終わり待ち
			if ( data_list.Count > 0 )
			{
				// Waits for the remaining loads in list order and counts each one once it is done.
				foreach( var i in data_list )
				{
					while( true )
					{
						if ( i.is_end == true )
						{
							loading_count_++;
							break;
						}
						
						yield return null;
					}
				}
			}
			
			is_load_assets_ = true;
			
			yield return null;
		}
		
		
		
		public void	load( string in_name )
		{
			StartCoroutine( loadCoroutine( in_name ) );
		}
		
		public void loadAssets()
		{
			StartCoroutine( loadAssetsCoroutine() );
		}
		
		//init
		public void init()
		{
			is_load_ = false;
			is_load_assets_ = false;
			loading_count_ = 0;
			loading_max_ = 0;
			additional_loaded_count_ = 0;
			additional_waitings_to_be_loaded_ = 0;
		}

		public int additional_loaded_count_ { get; set; }
		public int additional_waitings_to_be_loaded_ { get; set; }
	}
}
