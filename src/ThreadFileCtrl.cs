/*
 * Component front end for ThreadFile and ThreadDirectory. Each method builds a new instance,
 * copies its arguments into it, queues the job and returns the instance at once, before the work
 * is done. Callers poll is_end on the returned object and then read its text or bytes. A new
 * instance per call keeps queued jobs from sharing fields.
 */
using UnityEngine;

public class ThreadFileCtrl : MonoBehaviour 
{
	public ThreadFile	FileReadText( string in_file_path , string in_file_name )
	{
		var thread_file = new ThreadFile();
		thread_file.file_path = in_file_path;
		thread_file.file_name = in_file_name;
		thread_file.FileReadText();
		return thread_file;
	}
	
	public ThreadFile	FileReadBytes( string in_file_path , string in_file_name )
	{
		var thread_file = new ThreadFile();
		thread_file.file_path = in_file_path;
		thread_file.file_name = in_file_name;
		thread_file.FileReadBytes();
		return thread_file;
	}
	
	public ThreadFile	FileWriteText( string in_file_path , string in_file_name , string in_data_text )
	{
		var thread_file = new ThreadFile();
		thread_file.file_path = in_file_path;
		thread_file.file_name = in_file_name;
		// The data is set before queuing because the worker reads it only when the job runs.
		thread_file.text = in_data_text;
		thread_file.FileWriteText();
		return thread_file;
	}
	
	public ThreadFile	FileWriteBytes( string in_file_path , string in_file_name , byte[] in_data_bytes )
	{
		var thread_file = new ThreadFile();
		thread_file.file_path = in_file_path;
		thread_file.file_name = in_file_name;
		thread_file.bytes = in_data_bytes;
		thread_file.FileWriteBytes();
		return thread_file;		
	}
	
	public ThreadFile	FileDelete( string in_file_path , string in_file_name )
	{
		var thread_file = new ThreadFile();
		thread_file.file_path = in_file_path;
		thread_file.file_name = in_file_name;
		thread_file.FileDelete();
		return thread_file;
	}
	
	
	public ThreadDirectory	DirectoryDelete( string in_directory_path ) 
	{
		var thread_directory = new ThreadDirectory();
		thread_directory.DirectoryDelete( in_directory_path );
		return thread_directory;
	}
	
	/// <summary>
	/// Queues the job the same way as DirectoryDelete; only the mode flag the worker reads differs.
	/// </summary>
	public ThreadDirectory	DirectoryClear( string in_directory_path ) 
	{
		var thread_directory = new ThreadDirectory();
		thread_directory.DirectoryClear( in_directory_path );
		return thread_directory;
	}
}
