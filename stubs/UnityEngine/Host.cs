// Stand-in for the Unity engine (UnityEngine.dll): the player loop that Unity runs, driven by the host program
// (Arcade): scene loading through the host's scene tables, frames, messages, coroutines and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static string pendingScene;

		// set by the host: builds a scene's objects by its name, false when it has no table for it
		public static Func<string, bool> BuildScene;
		// set by the host: builds a prefab (Resources.Load of a GameObject), null when it has none
		public static Func<string, GameObject> BuildPrefab;
		public static Action<string> Log = Console.WriteLine;
		public static string ActiveScene { get; private set; }
		public static bool QuitRequested { get; set; }
		public static int FrameCount { get; private set; }
		public static int SceneLoads { get; private set; }

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray (); } }

		// loads a scene now: the old scene's objects go and the host builds the new one
		public static bool LoadScene (string name)
		{
			pendingScene = null;
			SceneLoads++;
			foreach (GameObject g in objects.ToArray ()) DestroyNow (g);
			objects.Clear ();
			coroutines.Clear ();
			destroys.Clear ();
			Physics2D.Reset ();
			Time.levelLoadTime = Time.time;
			ActiveScene = name;
			if (BuildScene == null || !BuildScene (name)) {
				Log (string.Format ("Scene '{0}' couldn't be loaded: the host has no table for it.", name));
				return false;
			}
			return true;
		}

		internal static void RequestScene (string name) { pendingScene = name; }

		/// <summary>
		/// Each frame runs FixedUpdate once, with a fixed 1/30 s step, and LateUpdate is never
		/// called. Unity can run FixedUpdate zero or several times per frame and calls LateUpdate
		/// after Update.
		/// </summary>
		public static void Frame ()
		{
			FrameCount++;
			Time.Advance ();
			foreach (MonoBehaviour m in Scripts ()) {
				if (!m.started && m.isActiveAndEnabled) {
					m.started = true;
					Send (m, "Start", null);
				}
			}
			Broadcast ("FixedUpdate");
			Physics2D.Simulate ();
			Physics.Simulate ();
			Broadcast ("Update");
			RunCoroutines (false);
			Event.current = new Event (Input.eventType);
			Broadcast ("OnGUI");
			Renderer.UpdateVisibility ();
			RunCoroutines (true);
			Input.EndFrame ();
			EndOfFrame ();
		}

		static void Broadcast (string method)
		{
			foreach (MonoBehaviour m in Scripts ()) if (m.started && m.isActiveAndEnabled && !m.destroyed) Send (m, method, null);
		}

		internal static List<MonoBehaviour> Scripts ()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour> ();
			foreach (GameObject g in objects.ToArray ()) {
				if (g.destroyed) continue;
				foreach (Component c in g.components.ToArray ()) if (c is MonoBehaviour) r.Add ((MonoBehaviour)c);
			}
			return r;
		}

		// a Unity message: the most-derived declaration of the name, private ones included, once per component
		internal static bool Send (Component c, string name, object arg)
		{
			MethodInfo m = Find (c.GetType (), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters ();
			try {
				object result = m.Invoke (c, ps.Length == 0 ? null : new object[] { arg });
				if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine ((IEnumerator)result);
			} catch (TargetInvocationException e) {
				Log (string.Format ("{0} in {1}.{2}: {3}", e.InnerException.GetType ().Name, c.GetType ().Name, name, e.InnerException));
			}
			return true;
		}

		static MethodInfo Find (Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue (key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters ().Length <= 1) { found = m; break; }
				}
			}
			methods [key] = found;
			return found;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push (routine);
			coroutines.Add (c);
			Step (c);
			return c;
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				object w = c.waitingFor;
				if (endOfFrame != (w is WaitForEndOfFrame)) continue;
				if (w is float && Time.time + 1e-4f < (float)w) continue;
				if (w is Coroutine && !((Coroutine)w).done) continue;
				Step (c);
			}
			coroutines.RemoveAll (x => x.done);
		}

		static void Step (Coroutine c)
		{
			while (c.stack.Count > 0) {
				IEnumerator e = c.stack.Peek ();
				bool more;
				try {
					more = e.MoveNext ();
				} catch (Exception ex) {
					Log (string.Format ("{0} in coroutine of {1}: {2}", ex.GetType ().Name, c.owner.GetType ().Name, ex));
					more = false;
					c.stack.Clear ();
					break;
				}
				if (!more) { c.stack.Pop (); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.stack.Push ((IEnumerator)y); continue; }
				c.waitingFor = y is WaitForSeconds ? (object)(Time.time + ((WaitForSeconds)y).seconds) : y;
				return;
			}
			c.done = true;
		}

		static void EndOfFrame ()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray ()) {
				if (d.Value <= Time.time + 1e-4f) {
					destroys.Remove (d);
					DestroyNow (d.Key);
				}
			}
			if (pendingScene != null) LoadScene (pendingScene);
		}

		static void DestroyNow (Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null) {
				foreach (Transform c in g.transform.children.ToArray ()) DestroyNow (c.gameObject);
				foreach (Component c in g.components) c.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove (g.transform);
				g.destroyed = true;
				objects.Remove (g);
			} else if (o is Component) {
				o.destroyed = true;
				((Component)o).gameObject.components.Remove ((Component)o);
			} else {
				o.destroyed = true;
			}
		}

		// a prefab is an asset, not part of the scene: its objects take no frames and no search finds them
		internal static GameObject Asset (GameObject g)
		{
			if (g != null) foreach (Transform t in g.GetComponentsInChildren<Transform> (true)) objects.Remove (t.gameObject);
			return g;
		}

		internal static Object Clone (Object original, Transform parent)
		{
			GameObject g = original as GameObject;
			if (g == null && original is Component) g = ((Component)original).gameObject;
			if (g == null) throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject copy = CloneTree (g, parent);
			copy.name = g.name + "(Clone)";
			if (parent == null) {
				copy.transform.position = g.transform.position;
				copy.transform.rotation = g.transform.rotation;
				copy.transform.localScale = g.transform.lossyScale;
			}
			return original is GameObject ? (Object)copy : copy.GetComponent (original.GetType ());
		}

		static GameObject CloneTree (GameObject g, Transform parent)
		{
			GameObject copy = new GameObject (g.name);
			copy.tag = g.tag;
			copy.layer = g.layer;
			copy.SetActive (g.activeSelf);
			if (g.transform is RectTransform) copy.AddComponent<RectTransform> ();
			copy.transform.SetParent (parent, false);
			copy.transform.CopyFrom (g.transform);
			foreach (Component c in g.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance (c.GetType ());
				n.Attach (copy);
				copy.components.Add (n);
				n.CopyFrom (c);
				n.OnAdded ();
			}
			foreach (Transform c in g.transform.children.ToArray ()) CloneTree (c.gameObject, copy.transform);
			return copy;
		}
	}

	public static class Time
	{
		internal static float levelLoadTime;
		/// <summary>
		/// Always the fixed 1/30 s step in this stub. In Unity, deltaTime is the measured length of
		/// the last frame.
		/// </summary>
		public static float deltaTime { get { return fixedDeltaTime; } }
		public static float fixedDeltaTime { get { return 1f / 30f; } }
		static long frames;
		// taken from the frame count, so that the clock never drifts however long the host runs
		public static float time { get { return (float)(frames / 30.0); } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		internal static void Advance () { frames++; }
	}

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = LandscapeLeft }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 and writable in this stub. In Unity these are read-only and give
		/// the real screen or window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation { get; set; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Always LinuxPlayer here, whatever the machine. Unity reports the platform the player
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void Quit ()
		{
			// Only sets a flag and sends OnApplicationQuit at once; the host's loop stops on the
			// flag. Unity shuts the player down, and ignores the call in the Editor.
			Host.QuitRequested = true;
			foreach (MonoBehaviour m in Host.Scripts ()) Host.Send (m, "OnApplicationQuit", null);
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Host.Log (string.Empty + message); }
		public static void LogError (object message) { Host.Log ("Error: " + message); }
	}

	// the Android bridge: this host is not Android, so nothing reaches it
	public class AndroidJavaObject
	{
		/// <summary>
		/// Call and GetStatic ignore their arguments and give default(T), and the class name is
		/// ignored. In Unity these reach Java on Android.
		/// </summary>
		public T Call<T> (string method, params object[] args) { return default (T); }
		public T GetStatic<T> (string field) { return default (T); }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		// set by the host (or a test) before the first use
		public static string path = "playerprefs.txt";

		static Dictionary<string, string> Values ()
		{
			if (values == null) {
				values = new Dictionary<string, string> ();
				if (System.IO.File.Exists (path)) {
					foreach (string line in System.IO.File.ReadAllLines (path)) {
						int i = line.IndexOf ('=');
						if (i > 0) values [line.Substring (0, i)] = Uri.UnescapeDataString (line.Substring (i + 1));
					}
				}
			}
			return values;
		}
		public static void Reload () { values = null; }
		public static string GetString (string key) { return GetString (key, string.Empty); }
		public static string GetString (string key, string defaultValue)
		{
			string v;
			return Values ().TryGetValue (key, out v) ? v : defaultValue;
		}
		/// <summary>
		/// Every SetString rewrites the whole file, one key=value line per key with the value
		/// escaped. Unity keeps changes in memory until PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetString (string key, string value)
		{
			Values () [key] = value;
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> kv in values) lines.Add (kv.Key + "=" + Uri.EscapeDataString (kv.Value));
			System.IO.File.WriteAllLines (path, lines);
		}
	}
}
