// Stand-in for UnityEngine.WWW, WWWForm and AssetBundle (file:// and jar:file:// read the local file, any other URL fails as with no server; done at once).
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW
	{
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url)
		{
			string path = null;
			if (url.StartsWith("jar:file://"))
			{
				// The archive itself stands for the entry after "!/" inside it.
				path = url.Substring("jar:file://".Length);
				int entry = path.IndexOf("!/");
				if (entry >= 0)
				{
					path = path.Substring(0, entry);
				}
			}
			else if (url.StartsWith("file://"))
			{
				path = url.Substring("file://".Length);
			}
			if (path == null)
			{
				m_Error = "Could not resolve host: " + HostOf(url);
			}
			else if (File.Exists(path))
			{
				m_Bytes = File.ReadAllBytes(path);
			}
			else
			{
				m_Error = "Couldn't open file " + path;
			}
		}

		public WWW(string url, WWWForm form) : this(url)
		{
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public static string EscapeURL(string s)
		{
			return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8);
		}

		static string HostOf(string url)
		{
			int start = url.IndexOf("://");
			string rest = start >= 0 ? url.Substring(start + 3) : url;
			int end = rest.IndexOfAny(new char[] { '/', '?', ':' });
			return end >= 0 ? rest.Substring(0, end) : rest;
		}

		public bool isDone
		{
			get { return true; }
		}

		public string error
		{
			get { return m_Error; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_Bytes); }
		}

		public AssetBundle assetBundle
		{
			get { return m_Error == null ? new AssetBundle() : null; }
		}
	}

	// The form goes nowhere: no server is rebuilt.
	public sealed class WWWForm
	{
		public void AddField(string fieldName, string value)
		{
		}

		public void AddField(string fieldName, int i)
		{
		}
	}

	public sealed class AssetBundle : Object
	{
		// The bundle's contents are not rebuilt: every asset is a blank placeholder.
		public Object Load(string name)
		{
			Object asset = new Object();
			asset.name = name;
			return asset;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
