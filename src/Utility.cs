using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

//--------------------------------------
/// <summary>
/// 汎用処理.
/// Parsing that never throws (a bad value gives 0 / false), hierarchy helpers (layers, shaders,
/// panel depths, child search), and small text and time helpers.
/// </summary>
//--------------------------------------
public static class Utility
{
	//--------------------------------------
	// 文字列変換
	//--------------------------------------
	public static int intParse( string in_text )
	{
		int value;
		int.TryParse( in_text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value );
		return value;
	}

	public static float floatParse( string in_text )
	{
		float value;
		float.TryParse( in_text, NumberStyles.Float, CultureInfo.InvariantCulture, out value );
		return value;
	}

	/// <summary>
	/// "true" (any case) or a non-zero number is true.
	/// </summary>
	public static bool boolParse( string in_text )
	{
		bool value;
		if( bool.TryParse( in_text, out value ) )
		{
			return value;
		}
		return intParse( in_text ) != 0;
	}

	public static bool EnumTryParse<T>( string in_text, out T out_value ) where T : struct
	{
		return Enum.TryParse( in_text, out out_value );
	}

	/// <summary>
	/// "r,g,b[,a]" with each part 0-255 (alpha 255 when left out).
	/// </summary>
	public static Color CSVToColor( string in_csv )
	{
		string[] parts = in_csv.Split( ',' );
		float a = parts.Length > 3 ? floatParse( parts[ 3 ] ) : 255.0f;
		return new Color( floatParse( parts[ 0 ] ) / 255.0f, floatParse( parts[ 1 ] ) / 255.0f, floatParse( parts[ 2 ] ) / 255.0f, a / 255.0f );
	}

	public static string[] SplitByString( string in_text, string in_separator )
	{
		return in_text.Split( new[] { in_separator }, StringSplitOptions.None );
	}

	/// <summary>
	/// Cuts the text into pieces of in_length characters; the last may be shorter.
	/// </summary>
	public static List<string> SplitByLength( string in_text, int in_length )
	{
		var list = new List<string>();
		for( int i = 0; i < in_text.Length; i += in_length )
		{
			list.Add( in_text.Substring( i, Math.Min( in_length, in_text.Length - i ) ) );
		}
		return list;
	}

	public static string ToCsvStr<T>( IEnumerable<T> in_list )
	{
		return ToCsvStr( in_list, item => item.ToString() );
	}

	public static string ToCsvStr<T>( IEnumerable<T> in_list, Func<T, string> in_to_string )
	{
		var texts = new List<string>();
		foreach( T item in in_list )
		{
			texts.Add( in_to_string( item ) );
		}
		return string.Join( ",", texts.ToArray() );
	}

	/// <summary>
	/// NGUIのカラー指定 ([rrggbbaa]text[-]).
	/// </summary>
	public static string BBCode_ColoredText( string in_text, string in_color )
	{
		return "[" + in_color + "]" + in_text + "[-]";
	}

	/// <summary>
	/// Writes the public fields of in_object, one a line; with in_deep, the fields of the objects
	/// and lists that it holds too, indented.
	/// </summary>
	public static void ObjectToFormated( StringBuilder in_builder, object in_object, bool in_deep )
	{
		ObjectToFormated( in_builder, in_object, in_deep, 0 );
	}

	static void ObjectToFormated( StringBuilder in_builder, object in_object, bool in_deep, int in_indent )
	{
		if( in_object == null )
		{
			return;
		}
		foreach( FieldInfo field in in_object.GetType().GetFields( BindingFlags.Instance | BindingFlags.Public ) )
		{
			object value = field.GetValue( in_object );
			in_builder.Append( ' ', in_indent * 2 ).Append( field.Name ).Append( " : " ).Append( value ).Append( '\n' );
			if( !in_deep || value == null || value is string || field.FieldType.IsPrimitive || field.FieldType.IsEnum )
			{
				continue;
			}
			if( value is IEnumerable list )
			{
				foreach( object item in list )
				{
					ObjectToFormated( in_builder, item, in_deep, in_indent + 1 );
				}
			}
			else
			{
				ObjectToFormated( in_builder, value, in_deep, in_indent + 1 );
			}
		}
	}

	//--------------------------------------
	// 数値
	//--------------------------------------
	public static T Max<T>( T in_a, T in_b ) where T : IComparable
	{
		return in_a.CompareTo( in_b ) >= 0 ? in_a : in_b;
	}

	/// <summary>
	/// How many units of in_unit_size it takes to hold in_count (rounded up).
	/// </summary>
	public static int CountUnit( int in_count, int in_unit_size )
	{
		return ( in_count + in_unit_size - 1 ) / in_unit_size;
	}

	/// <summary>
	/// Whether in_first is nearer to in_origin than in_second.
	/// </summary>
	public static bool IsFirstVectorCloser( Vector3 in_origin, Vector3 in_first, Vector3 in_second )
	{
		return ( in_first - in_origin ).sqrMagnitude < ( in_second - in_origin ).sqrMagnitude;
	}

	/// <summary>
	/// UNIX時間 (秒) を日時に. in_local gives the device's local time, else UTC.
	/// </summary>
	public static DateTime UnixToDateTime( long in_unix_time, bool in_local )
	{
		DateTime time = DateTimeOffset.FromUnixTimeSeconds( in_unix_time ).UtcDateTime;
		return in_local ? time.ToLocalTime() : time;
	}

	//--------------------------------------
	// 階層
	//--------------------------------------

	/// <summary>
	/// in_transform and everything under it go to in_layer.
	/// </summary>
	public static void SetLayerAll( Transform in_transform, int in_layer )
	{
		in_transform.gameObject.layer = in_layer;
		foreach( Transform child in in_transform )
		{
			SetLayerAll( child, in_layer );
		}
	}

	public static void SetLayerAllChildren( Transform in_transform, int in_layer )
	{
		SetLayerAll( in_transform, in_layer );
	}

	public static void SetLayerChildrens( Transform in_transform, int in_layer )
	{
		SetLayerAll( in_transform, in_layer );
	}

	/// <summary>
	/// The materials under in_transform take this build's shader of the same name (those loaded
	/// from asset bundles carry their own copy).
	/// </summary>
	public static void FindSetShader( Transform in_transform )
	{
		foreach( Renderer renderer in in_transform.GetComponentsInChildren<Renderer>( true ) )
		{
			foreach( Material material in renderer.sharedMaterials )
			{
				if( material == null || material.shader == null )
				{
					continue;
				}
				Shader shader = Shader.Find( material.shader.name );
				if( shader != null )
				{
					material.shader = shader;
				}
			}
		}
	}

	/// <summary>
	/// The first object named in_name under in_transform (depth first), or null.
	/// </summary>
	public static Transform GetChildTrans( Transform in_transform, string in_name )
	{
		return FindChild( in_transform, child => child.name == in_name );
	}

	public static Transform GetChildTransContainsName( Transform in_transform, string in_name )
	{
		return FindChild( in_transform, child => child.name.Contains( in_name ) );
	}

	static Transform FindChild( Transform in_transform, Predicate<Transform> in_match )
	{
		foreach( Transform child in in_transform )
		{
			if( in_match( child ) )
			{
				return child;
			}
			Transform found = FindChild( child, in_match );
			if( found != null )
			{
				return found;
			}
		}
		return null;
	}

	public static GameObject[] RootObjectsOfScene
	{
		get { return SceneManager.GetActiveScene().GetRootGameObjects(); }
	}

	/// <summary>
	/// The first T on or under the objects of in_group, inactive ones included.
	/// </summary>
	public static T GetComponentInGroup<T>( IEnumerable<GameObject> in_group ) where T : Component
	{
		foreach( GameObject root in in_group )
		{
			T[] components = root.GetComponentsInChildren<T>( true );
			if( components.Length > 0 )
			{
				return components[ 0 ];
			}
		}
		return null;
	}

	public static void AddPanelDepth( Transform in_transform, int in_depth )
	{
		foreach( UIPanel panel in in_transform.GetComponentsInChildren<UIPanel>( true ) )
		{
			panel.depth += in_depth;
		}
	}

	public static void AddWidgetDepth<T>( Transform in_transform, int in_depth ) where T : UIWidget
	{
		foreach( T widget in in_transform.GetComponentsInChildren<T>( true ) )
		{
			widget.depth += in_depth;
		}
	}

	/// <summary>
	/// Has the panel that draws in_transform take in its (new) widgets.
	/// </summary>
	public static void RefreshParentPanel( Transform in_transform )
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>( in_transform.gameObject );
		if( panel != null )
		{
			panel.Refresh();
		}
	}

	//--------------------------------------
	// その他
	//--------------------------------------
	public static void ForceLogError( string in_message )
	{
		Debug.LogError( in_message );
	}

	/// <summary>
	/// The news page in the web view.
	/// </summary>
	public static void OpenInformationWebView()
	{
		WebViewSystem web_view_system = GameSystem.instance.web_view_system;
		web_view_system.url_ = Seven.MakeWebViewURL( "information/list/" );
		web_view_system.Open();
	}

	public static void SetNativeCopyBuffer( string in_text )
	{
		GUIUtility.systemCopyBuffer = in_text;
	}

	/// <summary>
	/// Which push account this build sends through: 1 development, 2 production.
	/// </summary>
	public static int GetPushType()
	{
		return Debug.isDebugBuild ? 1 : 2;
	}
}
