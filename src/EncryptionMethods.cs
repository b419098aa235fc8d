namespace EncryptionMethods
{
	/// <summary>
	/// メモリ上の数値を隠す: a value kept in memory only in this form (CharacterParam's HP) reads
	/// back through decrypt.
	/// </summary>
	public static class Encryption
	{
		const int key_ = 0x5a3c96e1;	//!< 変換キー

		public static int encrypt(int value)
		{
			return value ^ key_;
		}

		public static int decrypt(int value)
		{
			return value ^ key_;
		}
	}
}
