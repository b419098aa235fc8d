/*
 * Decompresses a gzip buffer on the shared worker thread. Set in_data, call DeCompression, poll
 * is_end, then read out_data.
 */
using Ionic.Zlib;

public class ThreadZip
{
	bool		is_end_ = false;
	byte[]		in_data_ = null;
	byte[]		out_data_ = null;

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

	public byte[]	in_data
	{
		set
		{
			in_data_ = value;
		}
	}

	public byte[]	out_data
	{
		get
		{
			return out_data_;
		}
	}

	//callback
	public void Callback( ThreadProcess in_process )
	{
		is_end_ = true;
	}

	//Thread
	public void CalcDeCompression()
	{
		// If decompression throws, the worker logs the exception, out_data stays null and is_end
		// still becomes true.
		out_data_ = GZipStream.UncompressBuffer( in_data_ );
	}


	//Call Thread
	public void	DeCompression()
	{
		var thread_system = GameSystem.instance.thread_system;
		var thread_process = new ThreadProcess( this.CalcDeCompression , this.Callback );
		is_end_ = false;
		thread_system.EntryProcess( thread_process );
	}
}
