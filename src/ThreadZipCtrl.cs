/*
 * Starts a background decompression of the given bytes and returns the ThreadZip for the caller to
 * poll.
 */
using UnityEngine;

public class ThreadZipCtrl : MonoBehaviour 
{
	public ThreadZip	DeCompression( byte[] in_data )
	{
		var thread_zip = new ThreadZip();

		thread_zip.in_data = in_data;
		thread_zip.DeCompression();
		
		return thread_zip;
	}
}
