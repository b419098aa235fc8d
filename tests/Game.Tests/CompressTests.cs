/*
 * Sends repeated UTF-8 text through Compress. Checks the packed bytes start with a fixed two-byte
 * header and unpack to the original bytes.
 */
using System.Text;
using Xunit;

namespace Game.Tests
{
	public class CompressTests
	{
		[Fact]
		public void CompressedBytesComeBackUnchanged()
		{
			var compress = new Compress();
			byte[] data = Encoding.UTF8.GetBytes("save data save data save data");
			byte[] packed = compress.CompressBytes(data);
			Assert.Equal(new byte[] { 0x1f, 0x8b }, packed[..2]);
			Assert.Equal(data, compress.UnCompressBytes(packed));
		}
	}
}
