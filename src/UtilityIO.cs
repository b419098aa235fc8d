using System.Text;
using UnityEngine;

//--------------------------------------
/// <summary>
/// ファイル入出力.
/// The game's folders (downloads under the cache folder, saves under the persistent folder) and
/// plain file work in them: a missing file reads as empty, writing makes the folder first.
/// </summary>
//--------------------------------------
public static class UtilityIO
{
	/// <summary>
	/// ダウンロードしたデータのフォルダ.
	/// </summary>
	public static string getLocalPath()
	{
		return Application.temporaryCachePath + "/";
	}

	/// <summary>
	/// セーブデータのフォルダ.
	/// </summary>
	public static string getSavePath()
	{
		return Application.persistentDataPath + "/";
	}

	/// <summary>
	/// 展開したアセットのフォルダ.
	/// </summary>
	public static string getDeployedAssetsPath()
	{
		return getLocalPath() + "deployed/";
	}

	/// <summary>
	/// 動画のフォルダ.
	/// </summary>
	public static string getMoviePath()
	{
		return getLocalPath() + "movie/";
	}

	/// <summary>
	/// サーバーのプラットフォーム別フォルダ.
	/// </summary>
	public static string getServerPlatform()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer ? "iOS/" : "Android/";
	}

	/// <summary>
	/// ローカルのプラットフォーム別フォルダ.
	/// </summary>
	public static string getLocalPlatform()
	{
		return getServerPlatform();
	}

	public static class File
	{
		public static bool IsExists( string in_file_path )
		{
			return System.IO.File.Exists( in_file_path );
		}

		public static class Read
		{
			public static string Text( string in_path, string in_name, string in_encoding )
			{
				string file_path = in_path + in_name;
				if( !System.IO.File.Exists( file_path ) )
				{
					return string.Empty;
				}
				return System.IO.File.ReadAllText( file_path, Encoding.GetEncoding( in_encoding ) );
			}

			/// <summary>
			/// セーブデータのフォルダのファイル.
			/// </summary>
			public static string TextName( string in_name, string in_encoding )
			{
				return Text( getSavePath(), in_name, in_encoding );
			}

			public static byte[] Binary( string in_path, string in_name )
			{
				string file_path = in_path + in_name;
				if( !System.IO.File.Exists( file_path ) )
				{
					return null;
				}
				return System.IO.File.ReadAllBytes( file_path );
			}
		}

		public static class Write
		{
			public static void Text( string in_path, string in_name, string in_text )
			{
				System.IO.Directory.CreateDirectory( in_path );
				System.IO.File.WriteAllText( in_path + in_name, in_text );
			}

			/// <summary>
			/// セーブデータのフォルダのファイル.
			/// </summary>
			public static void TextName( string in_name, string in_text )
			{
				Text( getSavePath(), in_name, in_text );
			}

			public static void Binary( string in_path, string in_name, byte[] in_bytes )
			{
				System.IO.Directory.CreateDirectory( in_path );
				System.IO.File.WriteAllBytes( in_path + in_name, in_bytes );
			}
		}
	}

	public static class Directory
	{
		public static bool IsExists( string in_path )
		{
			return System.IO.Directory.Exists( in_path );
		}
	}

	public static class Delete
	{
		/// <summary>
		/// A bare name is a file in the save folder.
		/// </summary>
		public static void File( string in_file_path )
		{
			if( !System.IO.Path.IsPathRooted( in_file_path ) )
			{
				in_file_path = getSavePath() + in_file_path;
			}
			if( System.IO.File.Exists( in_file_path ) )
			{
				System.IO.File.Delete( in_file_path );
			}
		}

		/// <summary>
		/// Deletes what is in the folder, and with in_delete_self the folder too.
		/// </summary>
		public static void Directory( string in_path, bool in_delete_self = true )
		{
			if( !System.IO.Directory.Exists( in_path ) )
			{
				return;
			}
			if( in_delete_self )
			{
				System.IO.Directory.Delete( in_path, true );
				return;
			}
			foreach( string file in System.IO.Directory.GetFiles( in_path ) )
			{
				System.IO.File.Delete( file );
			}
			foreach( string directory in System.IO.Directory.GetDirectories( in_path ) )
			{
				System.IO.Directory.Delete( directory, true );
			}
		}
	}
}
