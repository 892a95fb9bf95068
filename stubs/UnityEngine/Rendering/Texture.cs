// Stand-in for Unity's textures (Unity 4): Texture, Texture2D (keeps its pixels), RenderTexture, RenderBuffer and Display; nothing is uploaded or drawn.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Keeps texture sizes, formats and Texture2D pixels in memory. The pixel array is made blank
	/// on first use, sized width times height. Apply, Create and Release do nothing, so nothing
	/// reaches a GPU.
	/// </summary>
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7
	}

	public enum RenderTextureReadWrite
	{
		Default,
		Linear,
		sRGB
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public class Texture : Object
	{
		internal int w = 1, h = 1;

		public int width
		{
			get { return w; }
		}

		public int height
		{
			get { return h; }
		}

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;

		public TextureFormat format { get; private set; }

		Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			w = width;
			h = height;
			this.format = format;
		}

		Color32[] Pixels
		{
			get { return pixels ?? (pixels = new Color32[w * h]); }
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < w && y < h)
				Pixels[y * w + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			return Pixels[Math.Min(Math.Max(y, 0), h - 1) * w + Math.Min(Math.Max(x, 0), w - 1)];
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels32(Array.ConvertAll(colors, c => (Color32)c));
		}

		public void SetPixels32(Color32[] colors)
		{
			Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length));
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])Pixels.Clone();
		}

		public void Apply()
		{
		}

		/// <summary>
		/// Unlike Unity, which decodes the image, this reads only the big-endian width and height
		/// from the PNG header and leaves the pixels blank. Data that is not a PNG leaves the
		/// texture unchanged but still returns true.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				pixels = null;
			}
			return true;
		}
	}

	public struct RenderBuffer
	{
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public bool useMipMap { get; set; }

		RenderTexture() : this(1, 1, 0)
		{
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			w = width;
			h = height;
			this.depth = depth;
			this.format = format;
		}

		public RenderBuffer colorBuffer
		{
			get { return new RenderBuffer(); }
		}

		public RenderBuffer depthBuffer
		{
			get { return new RenderBuffer(); }
		}

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}
	}

	public class Display
	{
		public static readonly Display main = new Display();

		public RenderBuffer colorBuffer
		{
			get { return new RenderBuffer(); }
		}

		public RenderBuffer depthBuffer
		{
			get { return new RenderBuffer(); }
		}
	}
}
