/*
 * Turns typed command lines into simulated input, direct UI calls or waits, and advances the
 * engine frame by frame so that each command's effect is in place before the next one. The
 * constructor points PlayerPrefs at the prefs file and hands the host its log and the scene and
 * prefab builders; Start then loads the first scene and runs one frame. A pointer press fires the
 * EventTriggers under the point and keeps them in a list; later drags and the release go to that
 * list. Look prints the scene as text: its texts, UI rectangles and shown objects, in screen
 * coordinates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Arcade
{
	// one run of the host: a scene, its frames and the commands typed between them
	public class Session
	{
		readonly Action<string> print;
		/// <summary>
		/// The triggers hit by the last press. Drag and PointerUp go to these, wherever the pointer
		/// is now; the list is emptied on each press and after each release.
		/// </summary>
		readonly List<EventTrigger> pressed = new List<EventTrigger> ();

		public bool Ended { get { return Host.QuitRequested; } }

		public Session (string prefsPath, Action<string> print)
		{
			this.print = print;
			PlayerPrefs.path = prefsPath;
			PlayerPrefs.Reload ();
			Host.QuitRequested = false;
			Host.Log = print;
			Host.BuildScene = Scenes.Build;
			Host.BuildPrefab = Scenes.BuildPrefab;
			// Only fills an empty root, so a root set earlier is kept; FindFeeds can still leave
			// it null.
			if (string.IsNullOrEmpty (WWW.root)) WWW.root = FindFeeds ();
		}

		// the repository's stubs/feeds, which stand in for the web
		static string FindFeeds ()
		{
			// Climbs from the program's folder towards the filesystem root and takes the first
			// stubs/feeds folder it finds.
			for (DirectoryInfo d = new DirectoryInfo (AppContext.BaseDirectory); d != null; d = d.Parent) {
				string feeds = System.IO.Path.Combine (d.FullName, "stubs", "feeds");
				if (Directory.Exists (feeds)) return feeds;
			}
			return null;
		}

		public void Start (string scene)
		{
			Host.LoadScene (scene);
			// This first frame sends Start to the new scene's scripts before any command runs.
			Host.Frame ();
		}

		public void Frames (int count)
		{
			for (int i = 0; i < count && !Ended; i++) {
				// An idle frame keeps a held pointer held but gives no press or release edge, so a
				// wait between down and up reads as a hold.
				Input.SetIdle ();
				Host.Frame ();
			}
		}

		void Pointer (Vector3 p, bool down, bool held, bool up)
		{
			Input.SetPointer (p, down, held, up);
			// A press wins over a release; with neither, the step is a drag.
			EventTriggerType type = down ? EventTriggerType.PointerDown : up ? EventTriggerType.PointerUp : EventTriggerType.Drag;
			if (down) pressed.Clear ();
			// On a press, each trigger under the point gets PointerDown and is remembered.
			// Otherwise only the remembered triggers get Drag or PointerUp.
			foreach (EventTrigger t in down ? Under (p).ToArray () : pressed.ToArray ()) {
				t.Fire (type, new PointerEventData { position = p });
				if (down) pressed.Add (t);
			}
			if (up) pressed.Clear ();
			// Each pointer step is a frame of its own, so GetButtonDown or GetButtonUp is true for
			// exactly one frame. A tap is a press frame, a release frame and the frame Run adds
			// after it.
			Host.Frame ();
		}

		// the event triggers whose rectangles hold a screen point
		static List<EventTrigger> Under (Vector3 p)
		{
			List<EventTrigger> r = new List<EventTrigger> ();
			foreach (EventTrigger t in UnityEngine.Object.FindObjectsOfType<EventTrigger> ()) {
				RectTransform rt = t.transform as RectTransform;
				// The point's z is dropped. Rect.Contains includes the left and bottom edges but
				// not the right and top ones.
				if (rt != null && rt.ScreenRect ().Contains ((Vector2)p)) r.Add (t);
			}
			return r;
		}

		public void Run (string line)
		{
			List<string> w = Words (line);
			if (w.Count == 0) return;
			// Taken before the command, so a scene load that the command causes can be seen
			// afterwards.
			int loads = Host.SceneLoads;
			try {
				switch (w [0]) {
				case "tap":
					Pointer (Point (w), true, true, false);
					Pointer (Point (w), false, false, true);
					break;
				case "down": Pointer (Point (w), true, true, false); break;
				case "drag": Pointer (Point (w), false, true, false); break;
				case "up": Pointer (Point (w), false, false, true); break;
				case "click": Find (w [1]).GetComponent<Button> ().onClick.Invoke (); break;
				case "choose": Find (w [1]).GetComponent<Dropdown> ().value = int.Parse (w [2]); break;
				case "press": Trigger (w [1], EventTriggerType.PointerDown); break;
				case "release": Trigger (w [1], EventTriggerType.PointerUp); break;
				// The words X Y [Z] are Euler angles in degrees for the gyro's attitude, so "tilt
				// 10 0" gives (10, 0, 0).
				case "tilt": Input.gyro.attitude = Quaternion.Euler (Point (w)); break;
				case "key":
					// The key name is matched ignoring case, so "escape" works; an unknown name
					// throws ArgumentException, which the catch below prints.
					KeyCode key = (KeyCode)Enum.Parse (typeof (KeyCode), w [1], true);
					// The key is down for one frame. The release is queued after it, so GetKeyUp
					// is true in the frame that follows the switch.
					Input.SetKey (key, true);
					Frames (1);
					Input.SetKey (key, false);
					break;
				// Seconds are turned into frames at 1/30 s each, so "wait 0.5" runs 15 frames. It
				// returns before the extra frame that other commands get.
				case "wait": Frames ((int)Math.Round (float.Parse (w [1], CultureInfo.InvariantCulture) / Time.fixedDeltaTime)); return;
				case "look": Look (); return;
				case "quit": Application.Quit (); return;
				default: print ("unknown command: " + w [0]); return;
				}
				// A frame after the command, so scripts react to it before the next line is read.
				Frames (1);
				// a scene loaded by the command starts before the next command
				if (loads != Host.SceneLoads) Frames (1);
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is NullReferenceException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) {
				// Only errors that come from bad command words are caught: missing words, numbers
				// that don't parse, unknown objects or missing components. Any other exception
				// leaves Run.
				print (string.Format ("can't do '{0}': {1}", line, e.Message));
			}
		}

		static GameObject Find (string name)
		{
			GameObject g = GameObject.Find (name);
			// Thrown as ArgumentException so that Run's catch prints it instead of ending the
			// program.
			if (g == null) throw new ArgumentException ("no active object named " + name);
			return g;
		}

		void Trigger (string name, EventTriggerType type)
		{
			GameObject g = Find (name);
			RectTransform rt = g.transform as RectTransform;
			// A UI object is pressed at the centre of its screen rectangle; any other object at
			// the current mouse position.
			Vector2 p = rt == null ? (Vector2)Input.mousePosition : rt.ScreenRect ().center;
			g.GetComponent<EventTrigger> ().Fire (type, new PointerEventData { position = p });
		}

		// X Y, or X Y Z
		static Vector3 Point (List<string> w)
		{
			// Z defaults to 0. The invariant culture means "1.5" parses the same in any locale.
			return new Vector3 (float.Parse (w [1], CultureInfo.InvariantCulture), float.Parse (w [2], CultureInfo.InvariantCulture), w.Count > 3 ? float.Parse (w [3], CultureInfo.InvariantCulture) : 0f);
		}

		// words, with "quoted words" kept together
		static List<string> Words (string line)
		{
			List<string> r = new List<string> ();
			int i = 0;
			while (i < line.Length) {
				if (char.IsWhiteSpace (line [i])) { i++; continue; }
				int end;
				if (line [i] == '"') {
					// A quote with no closing quote takes the rest of the line, and "" gives an
					// empty word; `click "GameMenu UI"` gives ["click", "GameMenu UI"].
					end = line.IndexOf ('"', i + 1);
					if (end < 0) end = line.Length;
					r.Add (line.Substring (i + 1, end - i - 1));
					i = end + 1;
				} else {
					end = i;
					while (end < line.Length && !char.IsWhiteSpace (line [end])) end++;
					r.Add (line.Substring (i, end - i));
					i = end;
				}
			}
			return r;
		}

		// the scene's name, the main camera's rotation, every active text, and each active object with a renderer or a
		// collider, on the screen
		public void Look ()
		{
			print ("scene: " + Host.ActiveScene);
			Camera cam = Camera.main;
			if (cam != null) print (string.Format (CultureInfo.InvariantCulture, "camera rotation: ({0:F0}, {1:F0}, {2:F0})", cam.transform.eulerAngles.x, cam.transform.eulerAngles.y, cam.transform.eulerAngles.z));
			Camera[] cams = UnityEngine.Object.FindObjectsOfType<Camera> ();
			foreach (GameObject g in Host.Objects) {
				// Destroyed and inactive objects are skipped.
				if (g == null || !g.activeInHierarchy) continue;
				GUIText gt = g.GetComponent<GUIText> ();
				if (gt != null && gt.enabled && gt.text.Length > 0) print (string.Format ("text \"{0}\": {1}", g.name, Quote (gt.text)));
				TextMesh tm = g.GetComponent<TextMesh> ();
				// A TextMesh is shown unless its renderer is disabled. Its position goes through
				// the main camera.
				if (tm != null && tm.text.Length > 0 && (g.GetComponent<Renderer> () == null || g.GetComponent<Renderer> ().enabled)) print (string.Format ("text \"{0}\": {1} at {2}", Path (g), Quote (tm.text), Screen (cam, g.transform.position)));
				Text t = g.GetComponent<Text> ();
				if (t != null && t.enabled && t.text.Length > 0) print (string.Format ("text \"{0}\": {1}", Path (g), Quote (t.text)));
				RectTransform rt = g.transform as RectTransform;
				if (rt != null && (g.GetComponent<Button> () != null || g.GetComponent<EventTrigger> () != null || g.GetComponent<Dropdown> () != null)) {
					Rect r = rt.ScreenRect ();
					print (string.Format (CultureInfo.InvariantCulture, "ui \"{0}\" at ({1:F0}, {2:F0}) size ({3:F0}, {4:F0})", g.name, r.center.x, r.center.y, r.width, r.height));
				}
				Renderer rd = g.GetComponent<Renderer> ();
				Collider2D c2 = g.GetComponent<Collider2D> ();
				Collider c3 = g.GetComponent<Collider> ();
				// A LineRenderer with no points counts as not drawn.
				if ((rd != null && rd.enabled && !(rd is LineRenderer && ((LineRenderer)rd).positionCount == 0)) || (c2 != null && c2.enabled) || (c3 != null && c3.enabled)) {
					// The centre comes from the renderer, else from the 2D collider, else from the
					// 3D collider.
					Vector3 center = rd != null ? rd.bounds.center : c2 != null ? c2.bounds.center : c3.bounds.center;
					// The position goes through the camera that draws the object's layer on top,
					// which may not be the main camera.
					print (string.Format ("object \"{0}\" at {1}", Path (g), Screen (Drawing (cams, cam, g.layer), center)));
				}
			}
		}

		// the camera that draws a layer on top: the deepest enabled one whose culling mask holds it
		static Camera Drawing (Camera[] cams, Camera main, int layer)
		{
			// Example: a main camera at depth -1 and an enabled camera at depth 0 whose mask holds
			// the layer gives the second camera. Equal depths keep the earlier choice. With no
			// main camera, the first enabled camera that holds the layer is taken.
			foreach (Camera c in cams) if (c.enabled && (c.cullingMask & (1 << layer)) != 0 && (main == null || c.depth > main.depth)) main = c;
			return main;
		}

		/// <summary>
		/// Carriage returns are dropped and newlines written as \n, so each text prints on one
		/// line.
		/// </summary>
		static string Quote (string s) { return "\"" + s.Replace ("\r", "").Replace ("\n", "\\n") + "\""; }

		// the object's name, after its parent's
		static string Path (GameObject g)
		{
			// Only one parent level is shown, so two "Text" objects under different "Button"
			// objects print the same path.
			return g.transform.parent == null ? g.name : g.transform.parent.name + "/" + g.name;
		}

		static string Screen (Camera cam, Vector3 world)
		{
			if (cam == null) return "(no camera)";
			Vector3 s = cam.WorldToScreenPoint (world);
			// Screen coordinates are rounded to whole pixels.
			return string.Format (CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", s.x, s.y);
		}
	}
}
