using System;
using System.Collections.Generic;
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
			Output.Clear ();
			Session.Run ("look");
			return string.Join ("\n", Output);
		}

		public static T Find<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }
	}
}
