/*
 * Converts between an object of type T and JSON text on the shared worker thread, using JsonData
 * for the conversion. ToJsonParse turns data into text and JsonParse turns text into data. Each
 * one clears is_end, queues the matching Calc method and returns, and Callback sets is_end when
 * the worker is done. A failed conversion is logged and leaves text empty or data null, which is
 * how a caller tells a failure apart once is_end is true.
 */
using UnityEngine;

public class ThreadJson<T> where T : class
{
	bool		is_end_ = false;

	string		text_ = string.Empty;
	T			data_ = null;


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

	public string	text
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

	public T	data
	{
		get
		{
			return data_;
		}
		set
		{
			data_ = value;
		}
	}

	//callback
	public void Callback( ThreadProcess in_process )
	{
		is_end_ = true;
	}

	//Main

	//Data to Text
	public void	CalcToJsonParse()
	{
		JsonData json_data = new JsonData();
		try{
			json_data.ToJsonParse<T>( data_ );
			text_ = json_data._json_text;
		}
		catch( System.Exception in_exception )
		{
			Debug.LogError( "ThreadJson.ToJsonParse Error!! :" + in_exception.Message );
			text_ = string.Empty;
		}
	}

	//Text To Data
	public void	CalcJsonParse()
	{
		JsonData json_data = new JsonData();
		// Parses the text that was set before JsonParse was called.
		json_data._json_text = text_;
		try
		{
			data_ = json_data.JsonParse<T>();
		}
		catch( System.Exception in_exception )
		{
			string callback_message = string.Empty;
			callback_message += "ThreadJson.JsonParse Error!! :" + in_exception.Message + "\n";
			Debug.LogError( callback_message );
			data_ = null;
		}
	}


	//Call Thread
	public void	ToJsonParse()
	{
		var thread_system = GameSystem.instance.thread_system;
		var thread_process = new ThreadProcess( this.CalcToJsonParse , this.Callback );
		is_end_ = false;
		thread_system.EntryProcess( thread_process );
	}

	public void	JsonParse()
	{
		var thread_system = GameSystem.instance.thread_system;
		var thread_process = new ThreadProcess( this.CalcJsonParse , this.Callback );
		is_end_ = false;
		thread_system.EntryProcess( thread_process );
	}
}
