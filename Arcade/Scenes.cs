using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Arcade
{
	// The scene tables: each scene is the method of its name, building only the objects the scripts look up,
	// with the engine components they read, the script on "<M> Main Camera", and a script on any other
	// object only where nothing in the code adds it.
	public static partial class Scenes
	{
		public static bool Build (string scene)
		{
			MethodInfo table = typeof (Scenes).GetMethod (scene, BindingFlags.Static | BindingFlags.NonPublic);
			if (table == null) return false;
			table.Invoke (null, null);
			return true;
		}

		// prefabs that Resources.Load asks the host for, by their path
		public static GameObject BuildPrefab (string path)
		{
			MethodInfo table = typeof (Scenes).GetMethod ("Prefab_" + path.Replace ("/", "_").Replace (" ", "_"), BindingFlags.Static | BindingFlags.NonPublic);
			return table == null ? null : (GameObject)table.Invoke (null, null);
		}

		static GameObject Obj (string name, Transform parent, params Type[] components)
		{
			GameObject g = new GameObject (name);
			g.transform.SetParent (parent, false);
			foreach (Type t in components) g.AddComponent (t);
			return g;
		}

		// an object showing a sprite: art the project does not hold is a blank placeholder
		static GameObject SpriteObj (string name, Transform parent, params Type[] components)
		{
			GameObject g = Obj (name, parent, components);
			g.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> (name);
			return g;
		}

		static GameObject Ui (string name, Transform parent, params Type[] components)
		{
			GameObject g = Obj (name, parent);
			g.AddComponent<RectTransform> ();
			foreach (Type t in components) g.AddComponent (t);
			return g;
		}

		// what every module's scene holds: "<M> Main Camera" with its script, Stage, Background, and the UI and
		// game message where the module has them
		static GameObject Module (string m, Type script, bool ui = true, bool message = true)
		{
			GameObject cam = Obj (m + " Main Camera", null, typeof (Camera), typeof (AudioListener));
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3 (0f, 0f, -10f);
			cam.AddComponent (script);
			Obj (m + " Stage", null);
			Obj (m + " Background", null, typeof (SpriteRenderer));
			if (ui) UiTree (m);
			if (message) Obj (m + " Game Message", null, typeof (GUIText));
			return cam;
		}

		// "<M> UI": Canvas with Scroll View/Viewport/Content, Text, Button/Text and Dropdown (Label, Template/...)
		static GameObject UiTree (string m)
		{
			GameObject ui = Obj (m + " UI", null);
			Transform canvas = Ui ("Canvas", ui.transform, typeof (Canvas)).transform;
			Transform scroll = Ui ("Scroll View", canvas, typeof (ScrollRect), typeof (Image)).transform;
			Ui ("Content", Ui ("Viewport", scroll, typeof (Image)).transform);
			Ui ("Text", canvas, typeof (Text));
			GameObject button = Ui ("Button", canvas, typeof (Image), typeof (Button));
			Ui ("Text", button.transform, typeof (Text));
			button.SetActive (false);
			GameObject dropdown = Ui ("Dropdown", canvas, typeof (Image), typeof (Dropdown));
			Ui ("Label", dropdown.transform, typeof (Text));
			GameObject template = Ui ("Template", dropdown.transform, typeof (ScrollRect));
			Transform item = Ui ("Item", Ui ("Content", Ui ("Viewport", template.transform).transform).transform).transform;
			Ui ("Item Label", item, typeof (Text));
			template.SetActive (false);
			dropdown.SetActive (false);
			return ui;
		}

		static void scene_main () { Module ("MiniArcadeThree", typeof (MiniArcadeThree_MainCamera), false, false); }

		static void scene_gamemenu () { Module ("GameMenu", typeof (GameMenu_MainCamera), true, false); }

		static void scene_gamemenutwo () { Module ("GameMenuTwo", typeof (GameMenuTwo_MainCamera), true, false); }

		// the template game: one thing to tap
		static void TemplateGame (string m, Type script, string target)
		{
			Module (m, script);
			SpriteObj (m + " " + target, null, typeof (BoxCollider2D)).transform.position = new Vector3 (2f, 1f, 0f);
		}

		static void scene_gametemplate () { TemplateGame ("GameTemplate", typeof (GameTemplate_MainCamera), "Target"); }

		static void scene_gogogo () { TemplateGame ("GoGoGo", typeof (GoGoGo_MainCamera), "Target"); }

		static void scene_smoothcriminal ()
		{
			TemplateGame ("SmoothCriminal", typeof (SmoothCriminal_MainCamera), "Dancer Dummy");
			GameObject.Find ("SmoothCriminal Dancer Dummy").AddComponent<Animator> ();
		}
	}
}
