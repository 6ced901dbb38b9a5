/*
 * Builds the on-screen Joypad prefab and the WordName and HanamichiVersusSakuragi scenes.
 * BuildPrefab maps the path "Joypad/Joypad Prefab" to Prefab_Joypad_Joypad_Prefab by turning
 * slashes and spaces into underscores, and it returns the root that method builds.
 */
using UnityEngine;

namespace Arcade
{
	// the joypad games, and the on-screen Joypad they load
	public static partial class Scenes
	{
		// Resources.Load ("Joypad/Joypad Prefab"): each button a sprite that makes its own UI button over itself
		static GameObject Prefab_Joypad_Joypad_Prefab ()
		{
			GameObject pad = Obj ("Joypad Prefab", null);
			Transform controller = Obj ("Joypad Controller", pad.transform, typeof (Joypad_Controller)).transform;
			string[] names = { "A", "B", "Up", "Down", "Left", "Right" };
			// This array runs parallel to names, index for index: A and B sit on the right, and
			// the four directions sit round (-6, -3.5), one unit up or down and 1.5 units left or
			// right.
			Vector3[] places = { new Vector3 (7f, -3.5f), new Vector3 (5.5f, -3.5f), new Vector3 (-6f, -2.5f), new Vector3 (-6f, -4.5f), new Vector3 (-7.5f, -3.5f), new Vector3 (-4.5f, -3.5f) };
			for (int i = 0; i < names.Length; i++) {
				// Each button's sprite is loaded by its full object name, such as "Joypad Button
				// Up".
				SpriteObj ("Joypad Button " + names [i], controller, typeof (Joypad_Button)).transform.localPosition = places [i];
			}
			return pad;
		}

		static void scene_wordname ()
		{
			Module ("WordName", typeof (WordName_MainCamera));
			Obj ("WordName Layer Targets", null);
			GameObject target = SpriteObj ("WordName Target", null, typeof (BoxCollider2D));
			Obj ("Id", target.transform, typeof (MeshRenderer));
			GameObject player = SpriteObj ("WordName Player", null, typeof (WordName_Player));
			// The projectile starts as a child of the player with a kinematic body, so physics
			// forces do not move it.
			Obj ("WordName Projectile", player.transform, typeof (BoxCollider2D), typeof (Rigidbody2D), typeof (WordName_Projectile)).GetComponent<Rigidbody2D> ().isKinematic = true;
		}

		static void scene_hanamichiversussakuragi ()
		{
			Module ("HanamichiVersusSakuragi", typeof (HanamichiVersusSakuragi_MainCamera));
			GameObject player = Obj ("HanamichiVersusSakuragi Player", null, typeof (Animator));
			// the player's animator controller: shooting leads to the throw
			player.GetComponent<Animator> ().boolStates ["aShooting"] = "character_shoot";
			player.AddComponent<BoxCollider2D> ().size = new Vector2 (4f, 8f);
			Transform lower = SpriteObj ("lowerbody", player.transform).transform;
			foreach (string part in new string[] { "upperleg_r", "upperleg_l", "upperbody" }) SpriteObj (part, lower);
			// A trigger collider on a kinematic body, created under the player and then left
			// inactive.
			GameObject projectile = SpriteObj ("HanamichiVersusSakuragi Projectile", player.transform, typeof (BoxCollider2D), typeof (Rigidbody2D));
			projectile.GetComponent<BoxCollider2D> ().isTrigger = true;
			projectile.GetComponent<Rigidbody2D> ().isKinematic = true;
			projectile.SetActive (false);
		}
	}
}
