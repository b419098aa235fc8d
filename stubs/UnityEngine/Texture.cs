// Stand-in for the Unity engine: UnityEngine.Texture and its kinds, plain holders of an image's size (and, for a loaded PNG, its bytes).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public partial class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public partial class Texture2D : Texture
	{
		byte[] png_;	//!< the PNG this texture was loaded from, while it is unchanged

		Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mip_chain) : this(width, height) { }

		static Texture2D white_texture_;
		public static Texture2D whiteTexture { get { return white_texture_ ?? (white_texture_ = new Texture2D(4, 4)); } }

		// takes the image's size from a PNG or JPEG header; the pixels themselves are not decoded
		public bool LoadImage(byte[] data)
		{
			png_ = null;
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G') {
				width = ReadInt32BE(data, 16);
				height = ReadInt32BE(data, 20);
				png_ = (byte[])data.Clone();
				return true;
			}
			if (data[0] == 0xFF && data[1] == 0xD8) {
				// walk the JPEG markers to a start-of-frame, which holds height then width
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF) {
					byte marker = data[i + 1];
					int length = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) {
						height = (data[i + 5] << 8) | data[i + 6];
						width = (data[i + 7] << 8) | data[i + 8];
						return true;
					}
					i += 2 + length;
				}
			}
			return false;
		}

		// the loaded PNG itself, else a PNG of the texture's size with every pixel clear
		public byte[] EncodeToPNG()
		{
			if (png_ != null) return (byte[])png_.Clone();
			int w = Math.Max(width, 1), h = Math.Max(height, 1);
			var ms = new MemoryStream();
			ms.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			WriteInt32BE(ihdr, 0, w);
			WriteInt32BE(ihdr, 4, h);
			ihdr[8] = 8;	// bits per channel
			ihdr[9] = 6;	// RGBA
			WriteChunk(ms, "IHDR", ihdr);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
				var row = new byte[1 + w * 4];	// filter byte 0, then the pixels
				for (int y = 0; y < h; ++y) z.Write(row, 0, row.Length);
			}
			WriteChunk(ms, "IDAT", raw.ToArray());
			WriteChunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}

		static int ReadInt32BE(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
		static void WriteInt32BE(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			WriteInt32BE(head, 0, data.Length);
			for (int i = 0; i < 4; ++i) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; ++i) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			var tail = new byte[4];
			WriteInt32BE(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; ++k) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}

	public partial class RenderTexture : Texture
	{
	}

	// a desktop here has no camera: no devices, and playing shows nothing
	public partial class WebCamTexture : Texture
	{
		public WebCamTexture(int requested_width, int requested_height) { width = requested_width; height = requested_height; }

		public static WebCamDevice[] devices { get { return new WebCamDevice[0]; } }
		public void Play() { }
		public void Stop() { }
	}

	public partial struct WebCamDevice
	{
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
		RGBA32 = 4,
	}
}
