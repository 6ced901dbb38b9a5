// Stand-in for the Unity engine (UnityEngine.dll): WWW, an HTTP GET. When the setting WWW_ROOT names a folder,
// the URL is read from the file <folder>/<host>/<path> instead (a path ending in '/' reads 'index', the query
// string is left out), so runs and tests never reach the network.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		// the folder that stands in for the web; the environment's WWW_ROOT unless the host or a test sets it
		public static string root = Environment.GetEnvironmentVariable ("WWW_ROOT");

		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public string url { get; private set; }
		public int bytesDownloaded { get { return bytes == null ? 0 : bytes.Length; } }
		public string text { get { return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString (bytes); } }

		public WWW (string url)
		{
			this.url = url;
			try {
				Uri uri = new Uri (url);
				if (!string.IsNullOrEmpty (root)) {
					string path = uri.AbsolutePath.EndsWith ("/") ? uri.AbsolutePath + "index" : uri.AbsolutePath;
					bytes = File.ReadAllBytes (Path.Combine (root, uri.Host, Uri.UnescapeDataString (path).TrimStart ('/')));
				} else {
					using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds (10) }) {
						bytes = client.GetByteArrayAsync (uri).GetAwaiter ().GetResult ();
					}
				}
			} catch (Exception e) {
				bytes = null;
				error = e.Message;
			}
		}

		public void LoadImageIntoTexture (Texture2D tex) { if (bytes != null) tex.LoadImage (bytes); }
		public void Dispose () { }
	}
}
