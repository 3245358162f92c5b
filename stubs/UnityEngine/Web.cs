// Stand-in for the Unity engine's WWW download class. The request is made synchronously in the
// constructor, so isDone is true at once: http(s) URLs through HttpClient (through the proxy named by
// the http_proxy environment variable, read on every request, when it is set), file:// URLs from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		// One client per proxy setting ("" for none), kept for the whole run.
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();

		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url)
		{
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				ReadFile(url);
			}
			else
			{
				Request(url);
			}
		}

		public bool isDone
		{
			get { return true; }
		}

		/// <summary>Null when the request succeeded, otherwise a reason such as "404 Not Found".</summary>
		public string error
		{
			get { return m_error; }
		}

		/// <summary>The body received (what came with an error status too); empty when nothing came.</summary>
		public byte[] bytes
		{
			get { return m_bytes; }
		}

		public string text
		{
			get
			{
				int start = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, start, m_bytes.Length - start);
			}
		}

		/// <summary>
		/// A new texture decoded from the bytes each time it is read; when they are no image, the
		/// engine's 8x8 stand-in texture instead of null.
		/// </summary>
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				if (!t.LoadImage(m_bytes))
				{
					t = new Texture2D(8, 8);
				}
				return t;
			}
		}

		void ReadFile(string fileUrl)
		{
			string path = fileUrl.Substring("file://".Length);
			if (!File.Exists(path))
			{
				string unescaped = Uri.UnescapeDataString(path);
				if (File.Exists(unescaped))
				{
					path = unescaped;
				}
			}
			try
			{
				m_bytes = File.ReadAllBytes(path);
			}
			catch (Exception)
			{
				m_error = "Couldn't open file " + path;
			}
		}

		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			if (string.IsNullOrEmpty(proxy))
			{
				proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
			}
			proxy = proxy ?? "";
			lock (clients)
			{
				HttpClient c;
				if (!clients.TryGetValue(proxy, out c))
				{
					HttpClientHandler h = new HttpClientHandler();
					if (proxy != "")
					{
						h.Proxy = new WebProxy(proxy);
						h.UseProxy = true;
					}
					else
					{
						h.UseProxy = false;
					}
					c = new HttpClient(h);
					c.Timeout = TimeSpan.FromSeconds(30);
					clients[proxy] = c;
				}
				return c;
			}
		}

		// The standard wording for the status ("Not Found"), whatever the server wrote.
		static string StatusText(HttpResponseMessage resp)
		{
			if (!Enum.IsDefined(typeof(HttpStatusCode), resp.StatusCode))
			{
				return resp.ReasonPhrase ?? "";
			}
			return System.Text.RegularExpressions.Regex.Replace(resp.StatusCode.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
		}

		void Request(string requestUrl)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, requestUrl);
				using (HttpResponseMessage resp = Client().Send(req))
				{
					using (MemoryStream ms = new MemoryStream())
					{
						resp.Content.ReadAsStream().CopyTo(ms);
						m_bytes = ms.ToArray();
					}
					if (!resp.IsSuccessStatusCode)
					{
						m_error = (int)resp.StatusCode + " " + StatusText(resp);
					}
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null)
				{
					inner = inner.InnerException;
				}
				m_error = inner.Message;
				m_bytes = new byte[0];
			}
		}
	}
}
