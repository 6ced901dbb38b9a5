using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Arcade;
using Xunit;

// the engine stand-in is one static world: tests run one at a time
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Games.Tests
{
	// a run of Arcade on a scene, with its own player prefs file, as a player types into it
	public class Play
	{
		public readonly List<string> Output = new List<string> ();
		public readonly Session Session;
		public readonly string Prefs;

		public Play (string scene, string prefs = null)
		{
			// A fresh temp file per run keeps prefs from leaking between tests unless one is
			// passed in.
			Prefs = prefs ?? Path.GetTempFileName ();
			Session = new Session (Prefs, Output.Add);
			Session.Start (scene);
		}

		public Play Run (params string[] commands)
		{
			foreach (string c in commands) Session.Run (c);
			return this;
		}

		// what `look` prints now
		public string Look ()
		{
			// Cleared first, so only this look's lines are returned.
			Output.Clear ();
			Session.Run ("look");
			return string.Join ("\n", Output);
		}

		public static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }

		// where a place in the world shows on the screen (dx pixels to the right), as typed after tap, down, drag or up
		public static string At (UnityEngine.Vector3 world, float dx = 0f)
		{
			UnityEngine.Vector3 s = UnityEngine.Camera.main.WorldToScreenPoint (world);
			// Whole pixels in the invariant culture, so commands read the same under any culture:
			// (640.4, 359.6) gives "640 360".
			return string.Format (CultureInfo.InvariantCulture, "{0:F0} {1:F0}", s.x + dx, s.y);
		}
	}

	// a folder of the test's own that stands in for the web while it is in use: a URL with no file set gives an error
	public sealed class Feed : IDisposable
	{
		/// <summary>
		/// Restored on Dispose, together with deleting the folder and all in it.
		/// </summary>
		readonly string saved = UnityEngine.WWW.root;
		public Feed () { UnityEngine.WWW.root = Directory.CreateTempSubdirectory ().FullName; }
		// what http://HOST/PATH reads, given as HOST/PATH
		public void Set (string url, string text)
		{
			// "news.google.com/news/rss/index" becomes that path under the folder.
			string file = Path.Combine (UnityEngine.WWW.root, url);
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllText (file, text);
		}
		public void Dispose () { Directory.Delete (UnityEngine.WWW.root, true); UnityEngine.WWW.root = saved; }
	}
}
