/*
 * Component front end for ThreadJson. Each method creates a new instance, sets its input, queues
 * the conversion and returns the instance, whose is_end the caller polls.
 */
using UnityEngine;

public class ThreadJsonCtrl : MonoBehaviour 
{
	//Convert		Data To Text
	public ThreadJson<T>	ToJsonParse<T>( T in_data ) where T : class
	{
		var thread_json = new ThreadJson<T>();
		thread_json.data = in_data;
		thread_json.ToJsonParse();
		return thread_json;
	}

	//Convert		Text To Data
	public ThreadJson<T>	JsonParse<T>( string in_text ) where T : class
	{
		var thread_json = new ThreadJson<T>();
		thread_json.text = in_text;
		thread_json.JsonParse();
		return thread_json;
	}
}
