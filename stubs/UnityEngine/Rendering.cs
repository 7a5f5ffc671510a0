// Stand-in of the Unity engine's rendering types: textures, materials, renderers, cameras, text meshes;
// plain holders of what is set, nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, BGRA32 = 14 }
	public enum RenderTextureFormat { ARGB32 = 0 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror }
	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		[NonSerialized] IntPtr handle;

		// No graphics device here: the "native pointer" is a weak GCHandle of this texture, so a
		// plug-in stand-in gets the texture back with GCHandle.FromIntPtr(ptr).Target.
		public IntPtr GetNativeTexturePtr()
		{
			if (handle == IntPtr.Zero) handle = GCHandle.ToIntPtr(GCHandle.Alloc(this, GCHandleType.Weak));
			return handle;
		}
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format { get; private set; }

		public Texture2D(int iWidth, int iHeight) : this(iWidth, iHeight, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The mip-chain flag is ignored here, while in Unity it decides whether mipmap levels are
		/// made for the texture.
		/// </summary>
		public Texture2D(int iWidth, int iHeight, TextureFormat eFormat, bool bMipChain)
		{
			format = eFormat;
			Reinitialize(iWidth, iHeight);
		}

		void Reinitialize(int iWidth, int iHeight)
		{
			width = iWidth;
			height = iHeight;
			pixels = new Color32[iWidth * iHeight];
		}

		/// <summary>
		/// Unlike Unity, which uploads the changed pixels to the graphics card, this stub keeps
		/// pixels only in its array, so Apply does nothing.
		/// </summary>
		public void Apply() { }

		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public Color[] GetPixels() { return Array.ConvertAll(pixels, c => (Color)c); }
		public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }

		// Nothing is rendered, so a read from the screen leaves the pixels as they are.
		public void ReadPixels(Rect source, int iDestX, int iDestY) { }

		public void LoadRawTextureData(IntPtr data, int iSize)
		{
			byte[] bytes = new byte[iSize];
			Marshal.Copy(data, bytes, 0, iSize);
			LoadRawTextureData(bytes);
		}

		public void LoadRawTextureData(byte[] data)
		{
			int iBytes = format == TextureFormat.RGB24 ? 3 : 4;
			if (data.Length < pixels.Length * iBytes) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
			for (int i = 0, j = 0; i < pixels.Length; i++, j += iBytes)
			{
				switch (format)
				{
					case TextureFormat.RGB24: pixels[i] = new Color32(data[j], data[j + 1], data[j + 2], 255); break;
					case TextureFormat.ARGB32: pixels[i] = new Color32(data[j + 1], data[j + 2], data[j + 3], data[j]); break;
					case TextureFormat.BGRA32: pixels[i] = new Color32(data[j + 2], data[j + 1], data[j], data[j + 3]); break;
					default: pixels[i] = new Color32(data[j], data[j + 1], data[j + 2], data[j + 3]); break;
				}
			}
		}

		// Takes the size of a PNG (from IHDR) or JPEG (from its frame header); the pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			int iWidth, iHeight;
			if (!ImageSize(data, out iWidth, out iHeight))
			{
				// On data it cannot read, Unity turns the texture into an 8×8 question-mark image
				// and returns false; this stub gives 8×8 pixels left all zero, which is
				// transparent black.
				Reinitialize(8, 8);
				return false;
			}
			Reinitialize(iWidth, iHeight);
			return true;
		}

		internal static bool ImageSize(byte[] data, out int iWidth, out int iHeight)
		{
			iWidth = iHeight = 0;
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				iWidth = BigEndian(data, 16);
				iHeight = BigEndian(data, 20);
				return iWidth > 0 && iHeight > 0;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte bMarker = data[i + 1];
					int iLength = (data[i + 2] << 8) | data[i + 3];
					if (bMarker >= 0xC0 && bMarker <= 0xCF && bMarker != 0xC4 && bMarker != 0xC8 && bMarker != 0xCC)
					{
						iHeight = (data[i + 5] << 8) | data[i + 6];
						iWidth = (data[i + 7] << 8) | data[i + 8];
						return iWidth > 0 && iHeight > 0;
					}
					i += 2 + iLength;
				}
			}
			return false;
		}

		static int BigEndian(byte[] data, int i) { return (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3]; }

		// An RGBA PNG of the pixels; Unity's first row is the bottom one.
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			var zipped = new MemoryStream();
			using (var z = new ZLibStream(zipped, CompressionLevel.Optimal, true)) raw.WriteTo(z);

			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			var ihdr = new byte[13];
			PutBigEndian(ihdr, 0, width);
			PutBigEndian(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", zipped.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutBigEndian(byte[] data, int i, int iValue)
		{
			data[i] = (byte)(iValue >> 24); data[i + 1] = (byte)(iValue >> 16); data[i + 2] = (byte)(iValue >> 8); data[i + 3] = (byte)iValue;
		}

		static void WriteChunk(Stream s, string strType, byte[] data)
		{
			var head = new byte[8];
			PutBigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)strType[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint uCrc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				uCrc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) uCrc = (uCrc & 1) != 0 ? 0xEDB88320 ^ (uCrc >> 1) : uCrc >> 1;
			}
			var crc = new byte[4];
			PutBigEndian(crc, 0, (int)~uCrc);
			s.Write(crc, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is ignored here, and so is the format in the next constructor; in
		/// Unity the depth sets the bits of the depth buffer.
		/// </summary>
		public RenderTexture(int iWidth, int iHeight, int iDepth) { width = iWidth; height = iHeight; }
		public RenderTexture(int iWidth, int iHeight, int iDepth, RenderTextureFormat eFormat) : this(iWidth, iHeight, iDepth) { }
		public bool useMipMap, autoGenerateMips = true;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, while Unity's Shader.Find gives null for a shader it
		/// does not know.
		/// </summary>
		public static Shader Find(string strName) { return new Shader { name = strName }; }
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Texture> dictTextures = new Dictionary<string, Texture>();
		Dictionary<string, float> dictFloats = new Dictionary<string, float>();
		Dictionary<string, Vector4> dictVectors = new Dictionary<string, Vector4>();
		HashSet<string> setKeywords = new HashSet<string>();
		public Color color = Color.white;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			dictTextures = new Dictionary<string, Texture>(source.dictTextures);
			dictFloats = new Dictionary<string, float>(source.dictFloats);
			dictVectors = new Dictionary<string, Vector4>(source.dictVectors);
			setKeywords = new HashSet<string>(source.setKeywords);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string strName, Texture tex) { dictTextures[strName] = tex; }
		public Texture GetTexture(string strName) { return dictTextures.TryGetValue(strName, out Texture tex) ? tex : null; }
		public void SetFloat(string strName, float fValue) { dictFloats[strName] = fValue; }
		public float GetFloat(string strName) { return dictFloats.TryGetValue(strName, out float f) ? f : 0f; }
		public void SetVector(string strName, Vector4 v) { dictVectors[strName] = v; }
		public void EnableKeyword(string strKeyword) { setKeywords.Add(strKeyword); }
		public void DisableKeyword(string strKeyword) { setKeywords.Remove(strKeyword); }
		public bool IsKeywordEnabled(string strKeyword) { return setKeywords.Contains(strKeyword); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] bool bOwnMaterial;

		// As in Unity, the first use of .material gives this renderer its own copy.
		public Material material
		{
			get
			{
				if (!bOwnMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); bOwnMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; bOwnMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int iIndex, Vector3 position) { positions[iIndex] = position; }
	}

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] bool bOwnMesh;
		public Mesh mesh
		{
			get
			{
				if (!bOwnMesh) { sharedMesh = sharedMesh == null ? new Mesh() : new Mesh { name = sharedMesh.name, uv = (Vector2[])sharedMesh.uv.Clone() }; bOwnMesh = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; bOwnMesh = true; }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;
		public TransparencySortMode transparencySortMode;

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public static class Graphics
	{
		// As Unity does, the source becomes the material's _MainTex; nothing is drawn.
		public static void Blit(Texture source, RenderTexture dest, Material mat, int iPass) { if (mat != null) mat.mainTexture = source; }
	}

	public static class GL
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate void RenderEvent(int iEventId);

		// Runs the plug-in's render callback, as the render thread would.
		public static void IssuePluginEvent(IntPtr callback, int iEventId)
		{
			// The callback runs at once on the calling thread, while Unity queues the event and
			// runs it later on its render thread.
			if (callback != IntPtr.Zero) Marshal.GetDelegateForFunctionPointer<RenderEvent>(callback)(iEventId);
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string strMessage) : base(strMessage) { }
	}
}

// The scripts name this namespace in a using; nothing of it is called.
namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour { }
}
