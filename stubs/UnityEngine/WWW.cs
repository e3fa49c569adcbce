// Stand-in of the Unity engine: WWW, which reads file:// and http(s) addresses for real, at once.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine {

	public sealed class WWW {
		/// <summary>
		/// Requests fail after five seconds and set error; Unity's WWW has no such timeout.
		/// </summary>
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		readonly byte[] m_bytes = new byte[0];
		readonly string m_error;

		public WWW(string url) {
			try {
				if(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
					m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				} else if(url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
					m_bytes = s_http.GetByteArrayAsync(url).GetAwaiter().GetResult();
				} else {
					m_error = "Unsupported URL: " + url;
				}
			} catch(Exception e) {
				m_error = e.Message;
			}
		}

		// Null on success.
		public string error { get { return m_error; } }

		public Texture2D texture {
			get {
				Texture2D texture = new Texture2D();
				texture.bytes = m_bytes;
				return texture;
			}
		}
	}
}
