// Stand-in of the Unity engine's WWW download: file:// read from disk at once, http(s):// fetched in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient httpClient = new HttpClient();
		byte[] abData;
		string strError;
		volatile bool bDone;
		public string url { get; private set; }

		public WWW(string strUrl)
		{
			url = strUrl;
			if (strUrl.StartsWith("file://"))
			{
				try { abData = File.ReadAllBytes(Uri.UnescapeDataString(strUrl.Substring(7))); }
				catch (Exception e) { strError = e.Message; }
				bDone = true;
			}
			else if (strUrl.StartsWith("http://") || strUrl.StartsWith("https://"))
			{
				Task.Run(async () =>
				{
					try { abData = await httpClient.GetByteArrayAsync(strUrl); }
					catch (Exception e) { strError = e.Message; }
					bDone = true;
				});
			}
			else
			{
				strError = "<url> malformed";
				bDone = true;
			}
		}

		public bool isDone { get { return bDone; } }
		public string error { get { return bDone ? strError : null; } }
		public byte[] bytes { get { return bDone && abData != null ? abData : new byte[0]; } }

		// A new texture each time, as in Unity; named after the file it came from.
		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				LoadImageIntoTexture(tex);
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			tex.LoadImage(bytes);
			tex.name = Path.GetFileName(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).LocalPath : url);
		}

		public void Dispose() { }
	}
}

// The scripts name this namespace in a using; nothing of it is called.
namespace UnityEngine.Networking
{
	public class UnityWebRequest { }
}
