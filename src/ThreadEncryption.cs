/*
 * Runs one encryption or decryption job through the game's ThreadSystem. Each start method stores
 * the input, key and vi, resets is_end, and queues a ThreadProcess. That process's work method
 * calls WebClient.Encryption, and its callback sets is_end. The caller polls is_end and then reads
 * the matching output property. Starting a second job on the same object overwrites the inputs and
 * resets the flag.
 */
using UnityEngine;

public class ThreadEncryption
{
	private bool is_end_ = false;
	private string in_encrypt_text_ = null;
	private byte[] in_decrypt_text_ = null;
	private string out_encrypt_text_ = string.Empty;
	private string out_decrypt_text_ = string.Empty;
	private string enc_key_ = string.Empty;
	private string enc_vi_ = string.Empty;

	public bool is_end {
		get { return is_end_; }
	}
	
	public string out_encrypt_text {
		get { return out_encrypt_text_; }
	}
	public string out_decrypt_text {
		get { return out_decrypt_text_; }
	}

	public string enc_key {
		get { return enc_key_; }
	}
	public string enc_vi {
		get { return enc_vi_; }
	}

	public void Callback(ThreadProcess in_process)
	{
		// This is the only place is_end becomes true, so the output should be read only after this
		// has run.
		is_end_ = true;
	}

	public void CalcEncryptionEncrypt()
	{
		WebClient.Encryption encryption = new WebClient.Encryption();
		out_encrypt_text_ = encryption.EncodeRJ128(enc_key, enc_vi, in_encrypt_text_);
	}
	public void CalcEncryptionDecrypt()
	{
		WebClient.Encryption encryption = new WebClient.Encryption();
		out_decrypt_text_ = encryption.DecryptRJ128(enc_key, enc_vi, in_decrypt_text_);
	}

	public void EncryptionEncrypt(string in_text, string key, string vi)
	{
		is_end_ = false;
		in_encrypt_text_ = in_text;
		enc_key_ = key;
		enc_vi_ = vi;
		ThreadProcess thread_process = new ThreadProcess(CalcEncryptionEncrypt, Callback);
		thread_system.EntryProcess(thread_process);
	}

	public void EncryptionDecrypt(byte[] in_text, string key, string vi)
	{
		is_end_ = false;
		in_decrypt_text_ = in_text;
		enc_key_ = key;
		enc_vi_ = vi;
		ThreadProcess thread_process = new ThreadProcess(CalcEncryptionDecrypt, Callback);
		thread_system.EntryProcess(thread_process);
	}

	private ThreadSystem thread_system
	{
		get { return GameSystem.instance.thread_system; }
	}
}
