// Stand-in for UnityEngine (Unity 4.6): Texture2D, CPU-side pixels with a real PNG encoder.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private static uint[] _crcTable;

		public Texture2D(int width, int height) : base(width, height)
		{
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		/// Copies a block of RenderTexture.active (nothing when no texture is active: there is no screen).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var active = RenderTexture.active;
			if (active == null)
			{
				return;
			}
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					// Pixels outside either texture are skipped silently here, where Unity logs an
					// error for a read out of bounds.
					if (sx >= 0 && sy >= 0 && sx < active.width && sy < active.height && dx < width && dy < height)
					{
						pixels[dy * width + dx] = active.pixels[sy * active.width + sx];
					}
				}
			}
		}

		public byte[] EncodeToPNG()
		{
			return EncodePng(pixels, width, height);
		}

		/// An RGBA PNG; the rows are stored bottom-up, so they are written in reverse.
		internal static byte[] EncodePng(Color32[] pixels, int width, int height)
		{
			var raw = new MemoryStream();
			using (var zlib = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + width * 4];
				for (int y = height - 1; y >= 0; y--)
				{
					for (int x = 0; x < width; x++)
					{
						var c = pixels[y * width + x];
						row[1 + x * 4] = c.r;
						row[2 + x * 4] = c.g;
						row[3 + x * 4] = c.b;
						row[4 + x * 4] = c.a;
					}
					zlib.Write(row, 0, row.Length);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void WriteChunk(Stream stream, string type, byte[] data)
		{
			var chunk = new byte[data.Length + 12];
			WriteInt(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++)
			{
				chunk[4 + i] = (byte)type[i];
			}
			Array.Copy(data, 0, chunk, 8, data.Length);
			WriteInt(chunk, chunk.Length - 4, (int)Crc(chunk, 4, data.Length + 4));
			stream.Write(chunk, 0, chunk.Length);
		}

		private static uint Crc(byte[] data, int offset, int count)
		{
			if (_crcTable == null)
			{
				_crcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
					}
					_crcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFF;
			for (int i = offset; i < offset + count; i++)
			{
				crc = _crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFF;
		}
	}
}
