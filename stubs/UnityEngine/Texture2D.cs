// Stand-in for UnityEngine.Texture2D: a pixel buffer that encodes to a real PNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D()
		{
			pixels = new Color[1];
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// mipChain is ignored and no mip levels are made, unlike Unity, which builds them when it
		/// is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
			pixels = new Color[width * height];
		}

		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

		public void ReadPixels(Rect source, int destX, int destY)
		{
			// The stand-in renders nothing, so the screen reads as opaque black.
			for (var y = 0; y < (int)source.height && destY + y < height; y++)
				for (var x = 0; x < (int)source.width && destX + x < width; x++)
					pixels[(destY + y) * width + destX + x] = Color.black;
		}

		/// <summary>
		/// Does nothing here, whereas Unity uploads the changed pixels to the GPU; EncodeToPNG
		/// reads the pixel array directly.
		/// </summary>
		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			var alpha = format != TextureFormat.RGB24;
			var channels = alpha ? 4 : 3;
			var raw = new byte[height * (width * channels + 1)];
			var i = 0;
			for (var y = height - 1; y >= 0; y--)
			{
				raw[i++] = 0;
				for (var x = 0; x < width; x++)
				{
					var c = pixels[y * width + x];
					raw[i++] = ToByte(c.r);
					raw[i++] = ToByte(c.g);
					raw[i++] = ToByte(c.b);
					if (alpha)
						raw[i++] = ToByte(c.a);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			WriteChunk(png, "IHDR", header);
			var compressed = new MemoryStream();
			using (var z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
				z.Write(raw, 0, raw.Length);
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float v)
		{
			return (byte)Math.Round(Mathf.Clamp01(v) * 255f);
		}

		static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			WriteInt(head, 0, data.Length);
			for (var k = 0; k < 4; k++)
				head[4 + k] = (byte)type[k];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			var crc = Crc(head, 4, 4, 0xffffffffu);
			crc = Crc(data, 0, data.Length, crc) ^ 0xffffffffu;
			var tail = new byte[4];
			WriteInt(tail, 0, (int)crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(byte[] data, int offset, int count, uint crc)
		{
			for (var n = offset; n < offset + count; n++)
			{
				crc ^= data[n];
				for (var k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xedb88320u ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}
}
