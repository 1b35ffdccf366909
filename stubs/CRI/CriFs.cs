// Stand-in for CRI File System (CriFsBinder, CriFsUtility and its requests): works on local files. A binder holds
// bound directories and CPK archives (in this stand-in a CPK is a zip archive), looked up by priority; loads read
// files from the binder or, failing that, from the local path; Install downloads over HTTP to a local file, the URL
// sent to the GAME_SERVER setting as the engine stand-in maps it (scheme, host and port replaced; path and query kept).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public class CriFsBinder
{
	class Binding
	{
		public uint id; public int priority; public CriFsBinder owner;
		public string dir;                            // bound directory, or null
		public string cpk; public Dictionary<string, long> entries; // bound archive and its entry sizes
	}

	static readonly Dictionary<uint, Binding> s_bindings = new Dictionary<uint, Binding>();
	static uint s_nextId = 1;
	static readonly object s_lock = new object();

	public static void SetPriority(uint bindId, int priority)
	{
		lock (s_lock) { Binding b; if (s_bindings.TryGetValue(bindId, out b)) b.priority = priority; }
	}

	public static void Unbind(uint bindId) { lock (s_lock) s_bindings.Remove(bindId); }

	public void Dispose()
	{
		lock (s_lock) foreach (var id in s_bindings.Where(p => p.Value.owner == this).Select(p => p.Key).ToList()) s_bindings.Remove(id);
	}

	// Size of the file in the bound content, -1 when no binding holds it.
	public long GetFileSize(string path)
	{
		long size;
		return Find(path, out size) != null ? size : -1;
	}

	internal uint BindDirectory(string dir)
	{
		if (!Directory.Exists(dir)) throw new DirectoryNotFoundException(dir);
		return Add(new Binding { dir = dir });
	}

	internal uint BindCpk(string path)
	{
		var entries = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
		using (var zip = ZipFile.OpenRead(path))
			foreach (var e in zip.Entries) if (!e.FullName.EndsWith("/")) entries[Norm(e.FullName)] = e.Length;
		return Add(new Binding { cpk = path, entries = entries });
	}

	uint Add(Binding b)
	{
		lock (s_lock) { b.id = s_nextId++; b.owner = this; s_bindings[b.id] = b; return b.id; }
	}

	static string Norm(string p) { return p.Replace('\\', '/').TrimStart('/'); }

	Binding Find(string path, out long size)
	{
		size = -1;
		if (string.IsNullOrEmpty(path)) return null;
		string key = Norm(path);
		List<Binding> list;
		lock (s_lock) list = s_bindings.Values.Where(b => b.owner == this).OrderByDescending(b => b.priority).ThenByDescending(b => b.id).ToList();
		foreach (var b in list)
		{
			if (b.dir != null)
			{
				var f = new FileInfo(Path.Combine(b.dir, key));
				if (f.Exists) { size = f.Length; return b; }
			}
			else if (b.entries.TryGetValue(key, out size)) return b;
		}
		return null;
	}

	// Reads a file from the bound content; null when no binding holds it.
	internal byte[] Read(string path)
	{
		long size;
		var b = Find(path, out size);
		if (b == null) return null;
		string key = Norm(path);
		if (b.dir != null) return File.ReadAllBytes(Path.Combine(b.dir, key));
		using (var zip = ZipFile.OpenRead(b.cpk))
		{
			var e = zip.Entries.First(x => string.Equals(Norm(x.FullName), key, StringComparison.OrdinalIgnoreCase));
			using (var s = e.Open()) using (var m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); }
		}
	}
}

public class CriFsRequest
{
	protected volatile bool m_done;
	protected volatile string m_error;
	public bool isDone { get { return m_done; } }
	public string error { get { return m_error; } }
	public virtual float progress { get { return m_done ? 1f : 0f; } }
	public virtual void Dispose() { }

	// Runs the work now; an exception becomes the request's error.
	protected void Run(Action work)
	{
		try { work(); } catch (Exception e) { m_error = e.Message; }
		m_done = true;
	}
}

public class CriFsBindRequest : CriFsRequest
{
	public uint bindId { get; private set; }
	/// <summary>
	/// The bind runs inside this constructor, so isDone is already true when CriFsUtility.BindCpk
	/// or BindDirectory returns, unlike CRI, whose bind requests finish over later frames and must
	/// be polled.
	/// </summary>
	internal CriFsBindRequest(Func<uint> bind) { Run(() => bindId = bind()); }
}

public class CriFsLoadFileRequest : CriFsRequest
{
	public byte[] bytes { get; protected set; }
	internal CriFsLoadFileRequest(CriFsBinder binder, string path) { Run(() => bytes = CriFsUtility.ReadAll(binder, path)); }
}

public class CriFsLoadAssetBundleRequest : CriFsRequest
{
	public AssetBundle assetBundle { get; private set; }
	internal CriFsLoadAssetBundleRequest(CriFsBinder binder, string path)
	{
		Run(() => assetBundle = AssetBundle.CreateFromMemoryImmediate(CriFsUtility.ReadAll(binder, path)));
	}
}

public class CriFsInstallRequest : CriFsRequest
{
	static readonly HttpClient s_http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
	readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
	long m_read, m_length = -1;

	public override float progress
	{
		get { if (m_done) return 1f; long len = Interlocked.Read(ref m_length); return len > 0 ? (float)Interlocked.Read(ref m_read) / len : 0f; }
	}

	internal CriFsInstallRequest(CriFsBinder binder, string src, string dst)
	{
		PlayerLoop.NetworkBegin();
		Task.Run(async () =>
		{
			string tmp = dst + ".tmp";
			try
			{
				if (src.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || src.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					string url = PlayerLoop.MapUrl(src);
					if (url == null) throw new IOException("Couldn't resolve host: GAME_SERVER is not set");
					using (var res = await s_http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, m_cancel.Token))
					{
						if (!res.IsSuccessStatusCode) throw new IOException("HTTP " + (int)res.StatusCode + " " + res.ReasonPhrase);
						Interlocked.Exchange(ref m_length, res.Content.Headers.ContentLength ?? -1);
						using (var input = await res.Content.ReadAsStreamAsync(m_cancel.Token))
						using (var output = File.Create(tmp))
						{
							var buf = new byte[81920];
							int n;
							while ((n = await input.ReadAsync(buf, 0, buf.Length, m_cancel.Token)) > 0)
							{
								await output.WriteAsync(buf, 0, n, m_cancel.Token);
								Interlocked.Add(ref m_read, n);
							}
						}
					}
				}
				else
				{
					byte[] data = CriFsUtility.ReadAll(binder, src);
					File.WriteAllBytes(tmp, data);
				}
				File.Move(tmp, dst, true);
			}
			catch (Exception e)
			{
				m_error = e is OperationCanceledException ? "cancelled" : e.Message;
				try { File.Delete(tmp); } catch { }
			}
			m_done = true;
			PlayerLoop.NetworkEnd();
		});
	}

	public override void Dispose() { if (!m_done) m_cancel.Cancel(); }
}

public static class CriFsUtility
{
	public static CriFsBindRequest BindCpk(CriFsBinder binder, string path) { return new CriFsBindRequest(() => binder.BindCpk(LocalPath(path))); }
	public static CriFsBindRequest BindDirectory(CriFsBinder binder, string path) { return new CriFsBindRequest(() => binder.BindDirectory(LocalPath(path))); }
	/// <summary>
	/// readUnitSize is ignored in this stub and the whole file is read in one call, unlike CRI,
	/// which reads in units of that size; the load also finishes before the request is returned.
	/// </summary>
	public static CriFsLoadFileRequest LoadFile(CriFsBinder binder, string path, int readUnitSize) { return new CriFsLoadFileRequest(binder, path); }
	public static CriFsLoadAssetBundleRequest LoadAssetBundle(CriFsBinder binder, string path, int readUnitSize) { return new CriFsLoadAssetBundleRequest(binder, path); }
	public static CriFsInstallRequest Install(CriFsBinder srcBinder, string srcPath, string dstPath) { return new CriFsInstallRequest(srcBinder, srcPath, dstPath); }

	// A relative path is taken from the streaming assets folder, as the middleware does.
	internal static string LocalPath(string path)
	{
		return Path.IsPathRooted(path) ? path : Path.Combine(CriWare.streamingAssetsPath, path);
	}

	internal static byte[] ReadAll(CriFsBinder binder, string path)
	{
		byte[] data = binder != null ? binder.Read(path) : null;
		return data ?? File.ReadAllBytes(LocalPath(path));
	}

}
