/*
 * Builds the BoardReality, BoardRealityBoss and BandOfBandits scenes. Each one starts with Module,
 * which makes the tagged main camera with the module's script and returns it, and then adds the
 * named objects and their components. BandOfBandits parks its grid cell, player and held sprite at
 * x = 100, and hangs its two-choice UI groups and its team button under that camera.
 */
using UnityEngine;

namespace Arcade
{
	// BoardReality, BoardRealityBoss and BandOfBandits
	public static partial class Scenes
	{
		static void scene_boardreality ()
		{
			Module ("BoardReality", typeof (BoardReality_MainCamera));
			GameObject grid = Obj ("BoardReality Grid", null);
			// The camera is created under the grid and switched off at once, so it stays inactive
			// until something calls SetActive (true).
			Obj ("Camera", grid.transform, typeof (Camera), typeof (AudioListener)).SetActive (false);
			Obj ("Quad", Obj ("BoardReality Cell", null).transform, typeof (MeshRenderer), typeof (MeshCollider));
			Obj ("BoardReality Player", null, typeof (Animator));
			Obj ("BoardReality Target", null);
		}

		static void scene_boardrealityboss ()
		{
			Module ("BoardRealityBoss", typeof (BoardRealityBoss_MainCamera)).AddComponent<Skybox> ();
		}

		// a placeholder sprite of a given width in world units
		static GameObject SizedSprite (string name, Transform parent, float size)
		{
			GameObject g = Obj (name, parent);
			// The sprite reads the texture's first 100 by 100 texels at 100 / size pixels per
			// unit, so it is size world units wide: size 0.16 gives 625 pixels per unit, and 100 /
			// 625 = 0.16.
			g.AddComponent<SpriteRenderer> ().sprite = Sprite.Create (Resources.Load<Texture2D> (name), new Rect (0, 0, 100, 100), Vector2.one * 0.5f, 100f / size);
			return g;
		}

		static void scene_bandofbandits ()
		{
			const string m = "BandOfBandits";
			Transform cam = Module (m, typeof (BandOfBandits_MainCamera)).transform;
			Vector3 away = new Vector3 (100f, 0f, 0f);
			Obj (m + " Grid", null);
			GameObject cell = Obj (m + " Grid Cell", null);
			cell.transform.position = away;
			GameObject quad = Obj ("quad", cell.transform, typeof (SpriteRenderer));
			Obj ("id", quad.transform, typeof (TextMesh), typeof (MeshRenderer));
			Obj ("container", cell.transform);
			GameObject player = Obj (m + " Player", null);
			player.transform.position = away;
			SizedSprite ("sprite", player.transform, 0.16f);
			SizedSprite ("role", player.transform, 0.1f);
			SizedSprite ("power", player.transform, 0.02f).transform.localPosition = new Vector3 (0f, -0.5f, 0f);
			SizedSprite ("sprite", Obj ("target", player.transform).transform, 0.3f);
			SizedSprite (m + " Player Held", null, 0.8f).transform.position = away;
			string[,] ui = { { "PlayerLocationUI", "home", "away" }, { "PlayerRoleUI", "defender", "attacker" } };
			for (int i = 0; i < 2; i++) {
				Transform parent = Obj (m + " " + ui [i, 0], cam).transform;
				for (int j = 1; j < 3; j++) {
					// x = j*4 - 6 puts the two choices at -2 and 2, and y = 1 - i*2.5 puts the
					// location row at 1 and the role row at -1.5, so "PlayerRoleUI attacker" lands
					// at (2, -1.5) in its group's space.
					SpriteObj (m + " " + ui [i, 0] + " " + ui [i, j], parent, typeof (BoxCollider2D)).transform.localPosition = new Vector3 (j * 4f - 6f, 1f - i * 2.5f, 0f);
				}
			}
			SpriteObj (m + " PlayerTeamUI button", Obj (m + " PlayerTeamUI", cam).transform, typeof (BoxCollider2D));
		}
	}
}
