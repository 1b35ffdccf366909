// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through HttpClient. Every http(s) URL goes to the
// server named by GAME_SERVER (PlayerLoop.MapUrl: scheme, host and port replaced, path and query kept);
// file:// URLs read the local file. Usable as a coroutine yield (resumes when isDone).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient();

		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		volatile bool m_done;
		byte[] m_bytes;
		string m_error, m_text;
		AssetBundle m_bundle;

		public string url { get; }

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.contentType) { }

		WWW(string url, byte[] postData, string contentType)
		{
			this.url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring(7));
				try { m_bytes = File.ReadAllBytes(path); }
				catch (Exception e) { m_error = "Couldn't open file " + path + ": " + e.Message; }
				m_done = true;
				return;
			}
			string target = PlayerLoop.MapUrl(url);
			if (target == null) { m_error = "Couldn't resolve host: GAME_SERVER is not set"; m_done = true; return; }
			_ = Run(target, postData, contentType);
		}

		/// <summary>
		/// The version is ignored and nothing is cached, so each call is a fresh download, where
		/// Unity serves a cached copy of the same version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

		async Task Run(string target, byte[] postData, string contentType)
		{
			PlayerLoop.NetworkBegin();
			try
			{
				HttpResponseMessage res;
				if (postData != null)
				{
					var content = new ByteArrayContent(postData);
					content.Headers.TryAddWithoutValidation("Content-Type", contentType);
					res = await s_http.PostAsync(target, content, m_cancel.Token).ConfigureAwait(false);
				}
				else res = await s_http.GetAsync(target, m_cancel.Token).ConfigureAwait(false);
				byte[] body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!res.IsSuccessStatusCode) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
				else m_bytes = body;
			}
			catch (Exception e) { m_error = e.Message; }
			m_done = true;
			PlayerLoop.NetworkEnd();
		}

		public bool isDone => m_done;
		/// <summary>
		/// Jumps from 0 to 1 when the request ends, where Unity's WWW reports the fraction
		/// downloaded in between.
		/// </summary>
		public float progress => m_done ? 1f : 0f;
		public float uploadProgress => m_done ? 1f : 0f;
		public string error => m_done ? m_error : null;
		public byte[] bytes => m_done ? (m_bytes ?? new byte[0]) : null;

		public string text
		{
			get
			{
				if (!m_done) return null;
				if (m_text == null && m_bytes != null)
					using (var r = new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true)) m_text = r.ReadToEnd();
				return m_text ?? "";
			}
		}

		/// <summary>A placeholder bundle whose main asset is a blank prefab named after the file.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_done || m_error != null) return null;
				if (m_bundle == null)
				{
					string n = url; int q = n.IndexOf('?'); if (q >= 0) n = n.Substring(0, q);
					m_bundle = AssetBundle.CreatePlaceholder(Path.GetFileNameWithoutExtension(n));
				}
				return m_bundle;
			}
		}

		public void Dispose() { if (!m_done) m_cancel.Cancel(); }
	}

	public class WWWForm
	{
		readonly StringBuilder m_body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (m_body.Length > 0) m_body.Append('&');
			m_body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

		public byte[] data => Encoding.UTF8.GetBytes(m_body.ToString());
		internal string contentType => "application/x-www-form-urlencoded";
	}
}
