using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keyed texts for labels and popups (GameSystem.text_manager). The texts come from the language
/// asset bundles: each asset of a bundle is a TextDataObj whose name is the texts' category. The
/// texts of one load are kept under the tags it names, so DeleteTagText drops them again. A key
/// that no loaded text has gives null. The loads run as coroutines of the GameSystem.
/// </summary>
[Serializable]
public class TextManager
{
	/// テキストデータ
	[Serializable]
	public class TextData
	{
		public string	key		= string.Empty;		//!< キー
		public string	text	= string.Empty;		//!< テキスト
		public UIFont	font_	= null;				//!< 表示フォント
	}

	/// テキストのアセット(アセット名がカテゴリ)
	public class TextDataObj : ScriptableObject
	{
		public List<TextData> list_ = new List<TextData>();
	}

	const string k_text_path = "AssetBundle/Language/Text/";	//!< 共通テキストのパス

	private string locale_id_ = "ja";		//!< 言語
	public string locale_id { get { return locale_id_; } }

	private bool is_load_ = false;
	public bool is_load { get { return is_load_; } }

	//!< タグ -> カテゴリ -> キー -> テキスト
	private Dictionary<string, Dictionary<string, Dictionary<string, TextData>>> tag_text_ = new Dictionary<string, Dictionary<string, Dictionary<string, TextData>>>();

	/// <summary>
	/// 共通テキストの読み込み. is_load turns true when it is done.
	/// </summary>
	public void load()
	{
		is_load_ = false;
		string name = "textdata_" + locale_id_;
		load( k_text_path, name, new string[] { name }, ( item ) => { is_load_ = true; } );
	}

	/// <summary>
	/// Loads the bundle in_name from in_path and keeps its texts under each tag of in_tag_list;
	/// in_callback gets in_name when the load is done.
	/// </summary>
	public void load( string in_path, string in_name, string[] in_tag_list, Action<string> in_callback )
	{
		GameSystem.instance.StartCoroutine( loadCoroutine( in_path, in_name, in_tag_list, in_callback ) );
	}

	private IEnumerator loadCoroutine( string in_path, string in_name, string[] in_tag_list, Action<string> in_callback )
	{
		AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData {
			path		= in_path,
			name		= in_name,
			is_platform	= true,
			callback	= ( in_data ) => { SetTextData( in_data, in_tag_list ); },
		};
		GameSystem.instance.StartCoroutine( GameSystem.instance.assets_data_load.loadAsset( data ) );
		yield return null;

		while( !data.is_end )
		{
			yield return null;
		}

		if( in_callback != null )
		{
			in_callback( in_name );
		}
	}

	/// <summary>
	/// テキストの設定. Each TextDataObj of the loaded assets becomes the category of its name
	/// under every tag of in_tag_list; other assets are skipped.
	/// </summary>
	public void SetTextData( AssetsDataLoad.AssetsData in_data, string[] in_tag_list )
	{
		foreach( UnityEngine.Object asset in in_data.assets_list )
		{
			TextDataObj text_obj = asset as TextDataObj;
			if( text_obj == null ) continue;

			Dictionary<string, TextData> category = new Dictionary<string, TextData>();
			foreach( TextData text_data in text_obj.list_ )
			{
				category[ text_data.key ] = text_data;
			}
			foreach( string tag in in_tag_list )
			{
				if( !tag_text_.ContainsKey( tag ) )
				{
					tag_text_.Add( tag, new Dictionary<string, Dictionary<string, TextData>>() );
				}
				tag_text_[ tag ][ text_obj.name ] = category;
			}
		}
	}

	/// タグのテキストを破棄
	public void DeleteTagText( string in_tag )
	{
		tag_text_.Remove( in_tag );
	}

	/// テキストの取得(無ければnull)
	public TextData GetTextData( string in_key )
	{
		TextData ret = null;
		foreach( var categories in tag_text_.Values )
		{
			foreach( var category in categories.Values )
			{
				if( category.TryGetValue( in_key, out ret ) ) return ret;
			}
		}
		return null;
	}

	/// カテゴリを指定したテキストの取得(無ければnull)
	public TextData GetTextData( string in_category, string in_key )
	{
		TextData ret = null;
		foreach( var categories in tag_text_.Values )
		{
			Dictionary<string, TextData> category = null;
			if( categories.TryGetValue( in_category, out category ) && category.TryGetValue( in_key, out ret ) ) return ret;
		}
		return null;
	}
}
