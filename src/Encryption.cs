/*
 * Encrypts and decrypts strings with AES through RijndaelManaged, deriving the key and IV afresh
 * on each call from one fixed password and salt, so text from EncryptString is recovered by
 * DecryptString in any instance. Encryption goes from UTF-8 bytes to cipher bytes to Base64, and
 * decryption runs the reverse path. Both log a caught exception through Unity and return an empty
 * string instead of throwing.
 */
using System.Security.Cryptography;
using System.Diagnostics;
using System.Text;

/*********************************************************************
 * 暗号クラス
 * */
public class Encryption
{
	/// <summary>
	/// 文字列を暗号化
	/// </summary>
	/// <param name="in_text">平文</param>
	/// <returns>暗号文</returns>
	public string EncryptString(string in_text)
	{
        RijndaelManaged rijndael = new RijndaelManaged();
        byte[] key,iv;
        // With the default 256-bit key and 128-bit block this yields a 32-byte key and a 16-byte
        // IV; successive GetBytes calls continue one Rfc2898DeriveBytes stream, so the IV is the
        // bytes right after the key.
        GenerateKeyFromPassword(rijndael.KeySize, out key, rijndael.BlockSize, out iv); 
        rijndael.Key = key;
        rijndael.IV = iv;

        // A null in_text throws here, before the try, and reaches the caller.
        byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(in_text);
        ICryptoTransform encryptor = rijndael.CreateEncryptor();
        byte[] encBytes;

        string err_msg;

        try 
        {
            // PKCS7 padding fills whole 16-byte blocks: 5 bytes of text give 16 cipher bytes and
            // 24 Base64 characters, and even empty text gives one block, so an empty return from
            // this method means failure.
            encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
            encryptor.Dispose();
            
            return System.Convert.ToBase64String(encBytes);

        } 
        catch(System.Exception e) 
        {
            err_msg  = string.Empty;
            err_msg += "Encryption.EncryptString Error!!:"+e.Message+"\n";
            UnityEngine.Debug.LogError(err_msg);
            encryptor.Dispose();
            
            return string.Empty;

        }
	}


	/// <summary>
	/// 文字列を複号化
	/// </summary>
	public string DecryptString(string in_text)
	{
        RijndaelManaged rijndael = new RijndaelManaged();
        byte[] key, iv;
        GenerateKeyFromPassword(rijndael.KeySize, out key, rijndael.BlockSize, out iv); 
        rijndael.Key = key;
        rijndael.IV = iv;
        
        byte[] decbuffer;
        ICryptoTransform decryptor = rijndael.CreateDecryptor();
        byte[] strBytes;
        
        string err_msg;

        try 
        {
            // Bad Base64, a wrong length or bad padding throws and lands in the catch, so an empty
            // return here means either an empty plaintext or a failure.
            decbuffer = System.Convert.FromBase64String(in_text);
            strBytes = decryptor.TransformFinalBlock(decbuffer, 0, decbuffer.Length);
            decryptor.Dispose();
            return System.Text.Encoding.UTF8.GetString(strBytes);

        } 
        catch(System.Exception e) 
        {
            err_msg  = string.Empty;
            err_msg += "Encryption.DecryptString Error!!:"+e.Message+"\n";
            UnityEngine.Debug.LogError(err_msg);
            decryptor.Dispose();

            return string.Empty;

        }
	}


	/// <summary>
	/// AESで使用するキー、初期化ベクターを生成
	/// </summary>
	/// <param name="keySize">キーサイズ(bit)</param>
	/// <param name="key">生成されたキー</param>
	/// <param name="blockSize">ブロックサイズ(bit)</param>
	/// <param name="iv">生成された初期化ベクター</param>
    private void GenerateKeyFromPassword(int keySize, out byte[] key, int blockSize, out byte[] iv)
    {
        // ソルト
        byte[] salt = System.Text.Encoding.UTF8.GetBytes("YOUR_SALT_HERE");

        // 反復計算器を生成
        Rfc2898DeriveBytes r = new Rfc2898DeriveBytes("YOUR_PASSWORD_HERE", salt);
        // 反復回数を設定
        r.IterationCount = 10;

        // キー
        key = r.GetBytes(keySize/8);
        // 初期化ベクター
        iv = r.GetBytes(blockSize/8);
    }
}
