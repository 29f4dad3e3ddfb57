// Stand-in for Unity's rendering (UnityEngine): nothing is drawn; renderers, materials and textures keep their state, and Texture2D writes and reads real PNG files.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material shared;
		int owner;

		public Material material
		{
			get
			{
				// Unity's instancing: the first access makes this renderer's own copy.
				if (owner != GetInstanceID())
				{
					shared = shared == null ? new Material() : new Material(shared) { name = shared.name + " (Instance)" };
					owner = GetInstanceID();
				}
				return shared;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Sprite : Object
	{
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight
		{
			get { return Records.Ambient; }
			set { Records.Ambient = value; }
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>
		/// mipChain is ignored here; Unity allocates mip levels when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		// The stand-in screen is blank, so there is nothing to copy: the pixels stay black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		/// <summary>
		/// Always encodes black pixels (opaque when there is alpha) at the texture's size, since no
		/// pixel data is kept; Unity encodes the texture's actual pixels.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24;
			int stride = width * (alpha ? 4 : 3) + 1;
			var raw = new byte[stride * height];
			for (int i = 0; alpha && i < raw.Length; i++)
			{
				raw[i] = (byte)(i % stride > 0 && i % stride % 4 == 0 ? 255 : 0);
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true))
			{
				zs.Write(raw, 0, raw.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			Put(ihdr, 0, (uint)width);
			Put(ihdr, 4, (uint)height);
			ihdr[8] = 8;
			ihdr[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Reads the size from a PNG's header; false (texture unchanged) when the data is not a PNG.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 33 || data[0] != 137 || Encoding.ASCII.GetString(data, 1, 3) != "PNG"
				|| Encoding.ASCII.GetString(data, 12, 4) != "IHDR" || Crc(data, 12, 17) != Get(data, 29))
			{
				return false;
			}
			width = (int)Get(data, 16);
			height = (int)Get(data, 20);
			format = TextureFormat.RGBA32;
			return true;
		}

		static void Chunk(Stream s, string type, byte[] body)
		{
			var b = new byte[body.Length + 12];
			Put(b, 0, (uint)body.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			body.CopyTo(b, 8);
			Put(b, b.Length - 4, Crc(b, 4, body.Length + 4));
			s.Write(b, 0, b.Length);
		}

		static uint Crc(byte[] b, int start, int count)
		{
			uint c = 0xFFFFFFFF;
			for (int i = start; i < start + count; i++)
			{
				c ^= b[i];
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
			}
			return ~c;
		}

		static void Put(byte[] b, int at, uint v)
		{
			for (int i = 0; i < 4; i++)
			{
				b[at + i] = (byte)(v >> (24 - 8 * i));
			}
		}

		static uint Get(byte[] b, int at) => (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]);
	}
}
