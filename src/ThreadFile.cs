/// <summary>
/// Holds the path, name and data of one file operation and runs that operation on the shared worker
/// thread. The caller sets the fields and calls one of the File* methods, which clears is_end and
/// queues the matching Calc* method with Callback. The caller then polls is_end and reads text or
/// bytes. is_end becomes true even when the operation throws, because the worker logs the exception
/// and still runs Callback.
/// </summary>
public class ThreadFile
{
	//private
	private bool			is_end_ = false;
	
	private string			file_path_ = string.Empty;
	private string			file_name_ = string.Empty;
	
	private string			text_ = string.Empty;
	private byte[]			bytes_ = null;


	//property
	public bool	is_end
	{
		get
		{
			return is_end_;
		}
		set
		{
			is_end_ = value;
		}
	}
	public string file_path
	{
		get
		{
			return file_path_;
		}
		set
		{
			file_path_ = value;
		}
	}
	public string file_name
	{
		get
		{
			return file_name_;
		}
		set
		{
			file_name_ = value;
		}
	}
	public string text
	{
		get
		{
			return text_;
		}
		set
		{
			text_ = value;
		}
	}
	public byte[] bytes
	{
		get
		{
			return bytes_;
		}
		set
		{
			bytes_ = value;
		}
	}

	//public
	public ThreadFile()
	{
		
	}
	
	public void Callback( ThreadProcess in_process )
	{
		is_end_ = true;
	}

	//Thread
	public void CalcFileReadText()
	{
		// Path and name are joined with no separator, so the check only finds the file when
		// file_path ends with one, e.g. "save/" + "data.txt". A missing file leaves text
		// unchanged, which is empty unless it was set earlier.
		if ( UtilityIO.File.IsExists( file_path_ + file_name_ ) )
		{
			text_ = UtilityIO.File.Read.Text( file_path_ , file_name_ , "utf-8" );
		}
	}

	public void CalcFileReadBytes()
	{
		if ( UtilityIO.File.IsExists( file_path_ + file_name_ ) )
		{
			bytes_ = UtilityIO.File.Read.Binary( file_path_ , file_name_ );
		}
	}

	public void CalcFileWriteText()
	{
		// Writes whatever text holds when the worker runs, so set text before calling
		// FileWriteText.
		UtilityIO.File.Write.Text( file_path_ , file_name_ , text_ );
	}

	public void CalcFileWriteBytes()
	{
		UtilityIO.File.Write.Binary( file_path_ , file_name_ , bytes_ );
	}

	public void CalcFileDelete()
	{
		UtilityIO.Delete.File( file_path_ + file_name_ );
	}

	//Call Thread	
	public void	FileReadText()
	{
		var thread_system = GameSystem.instance.thread_system;
		var thread_process = new ThreadProcess( this.CalcFileReadText , this.Callback );
		// Cleared before queuing so that a poll does not see true left over from an earlier job on
		// this instance.
		is_end_ = false;
		thread_system.EntryProcess( thread_process );
	}

	public void FileReadBytes()
	{
		var thread_system = GameSystem.instance.thread_system;
		var thread_process = new ThreadProcess( this.CalcFileReadBytes , this.Callback );
		is_end_ = false;
		thread_system.EntryProcess( thread_process );
	}

	public void FileWriteText()
	{
		var thread_system = GameSystem.instance.thread_system;
		var thread_process = new ThreadProcess( this.CalcFileWriteText , this.Callback );
		is_end_ = false;
		thread_system.EntryProcess( thread_process );
	}

	public void FileWriteBytes()
	{
		var thread_system = GameSystem.instance.thread_system;
		var thread_process = new ThreadProcess( this.CalcFileWriteBytes , this.Callback );
		is_end_ = false;
		thread_system.EntryProcess( thread_process );
	}

	public void FileDelete()
	{
		var thread_system = GameSystem.instance.thread_system;
		var thread_process = new ThreadProcess( this.CalcFileDelete , this.Callback );
		is_end_ = false;
		thread_system.EntryProcess( thread_process );
	}


}
