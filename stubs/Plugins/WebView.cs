// Stand-in for the in-game web view plug-in (WebView, WebMediatorMessage): keeps the page that is open and shows
// nothing. Messages the page sends to the game (links of its own scheme, such as "/close") are queued by Navigate,
// the page's side, and read one at a time from WebView.message. While a page is open the view's own object, named
// "WebView", is in the scene (the game finds it by name to know the view is still open); release() removes it.
using System.Collections.Generic;

public class WebMediatorMessage
{
	public string path;
}

public static class WebView
{
	static readonly Queue<WebMediatorMessage> s_messages = new Queue<WebMediatorMessage>();
	public static string url { get; private set; }
	static UnityEngine.GameObject s_view;

	public static void create(string url, bool transparent = false, int paddingX = 0, int paddingY = 0, int hPos = 0, int vPos = 0)
	{
		WebView.url = url;
		lock (s_messages) s_messages.Clear();
		if (s_view == null) s_view = new UnityEngine.GameObject("WebView");
	}

	public static void create(string url, bool transparent, string pathSuffix, int paddingX = 0, int paddingY = 0, int hPos = 0, int vPos = 0)
	{
		create(url + pathSuffix, transparent, paddingX, paddingY, hPos, vPos);
	}

	public static void release()
	{
		url = null; lock (s_messages) s_messages.Clear();
		if (s_view != null) UnityEngine.Object.Destroy(s_view);
		s_view = null;
	}

	public static bool isVisible() { return url != null; }

	public static WebMediatorMessage message
	{
		get { lock (s_messages) return s_messages.Count > 0 ? s_messages.Dequeue() : null; }
	}

	// The page's side: the page follows a link to the game, such as "/close".
	public static void Navigate(string path)
	{
		lock (s_messages) s_messages.Enqueue(new WebMediatorMessage { path = path });
	}
}
