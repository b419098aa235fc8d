/*
 * Gives each request its own ThreadEncryption, so jobs never share inputs or results. The returned
 * object is still running and must be polled through is_end.
 */
using UnityEngine;

public class ThreadEncryptionCtrl : MonoBehaviour
{
	public ThreadEncryption EncryptionEncrypt(string in_text, string key, string vi)
	{
		ThreadEncryption result = new ThreadEncryption();
		result.EncryptionEncrypt(in_text, key, vi);
		return result;
	}
	public ThreadEncryption EncryptionDecrypt(byte[] in_text, string key, string vi)
	{
		ThreadEncryption result = new ThreadEncryption();
		result.EncryptionDecrypt(in_text, key, vi);
		return result;
	}
}
