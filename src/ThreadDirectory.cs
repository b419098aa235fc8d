/// <summary>
/// Deletes a directory, or only its contents, on the shared worker thread. Each public call stores
/// the path and the mode in fields, then queues CalcDirectoryDelete, which acts only if the
/// directory exists. Callback then sets is_end. The worker reads those fields later, when the job
/// runs, so each request uses its own instance.
/// </summary>
public class ThreadDirectory
{
	//private
	private bool		is_end_ = false;
	private bool		just_clear_ = false;
	private string		directory_path_ = string.Empty;

	//property
	public bool	is_end
	{
		get
		{
			return is_end_;
		}
	}

	public string	directory_path
	{
		get
		{
			return directory_path_;
		}
	}

	//callback
	void Callback(	 ThreadProcess thread_process )
	{
		is_end_ = true;
	}

	//Thread
	void CalcDirectoryDelete()
	{
		if ( UtilityIO.Directory.IsExists( directory_path_ ) )
		{
			UtilityIO.Delete.Directory( directory_path , just_clear_ == false );
		}
	}
	

	//Call Thread
	public void DirectoryDelete( string in_path )
	{
		//フォルダを削除

		directory_path_ = in_path;
		just_clear_ = false;

		var thread_process = new ThreadProcess( this.CalcDirectoryDelete , this.Callback );
		thread_system.EntryProcess( thread_process );
	}

	public void DirectoryClear( string in_path )
	{
		//フォルダの中身を削除
		
		directory_path_ = in_path;
		just_clear_ = true;
		
		var thread_process = new ThreadProcess( this.CalcDirectoryDelete , this.Callback );
		thread_system.EntryProcess( thread_process );
	}

	ThreadSystem thread_system
	{
		get
		{
			return GameSystem.instance.thread_system;
		}
	}
}
