/*
 * Builds the TurnNJump, Hermit and MachineMouseMaze scenes with Module and the named objects.
 * MachineMouseMaze raises its camera above the grid, looking down. Through Block it lays out walls
 * and a target as boxes in the grid's scaled space.
 */
using UnityEngine;

namespace Arcade
{
	// TurnNJump, Hermit and MachineMouseMaze
	public static partial class Scenes
	{
		static void scene_turnnjump ()
		{
			Module ("TurnNJump", typeof (TurnNJump_MainCamera));
			Obj ("TurnNJump Targets", null);
			SpriteObj ("sprite", Obj ("TurnNJump Target", null).transform);
			SpriteObj ("TurnNJump Player Sprite", Obj ("TurnNJump Player", null).transform);
			// A second camera, besides the module's main one.
			Obj ("TurnNJump Camera", null, typeof (Camera), typeof (AudioListener));
		}

		static void scene_hermit ()
		{
			Module ("Hermit", typeof (Hermit_MainCamera));
			Obj ("Hermit Player", null, typeof (SphereCollider), typeof (Hermit_Player));
			Obj ("Hermit Info Message", null, typeof (GUIText));
		}

		// a maze of 8 by 8 cells of 0.1 in the grid's space (1 world unit each), seen from above; walls fill cells
		static void scene_machinemousemaze ()
		{
			GameObject cam = Module ("MachineMouseMaze", typeof (MachineMouseMaze_MainCamera));
			cam.transform.position = new Vector3 (0f, 10f, 0f);
			// Ten units up and turned 90 degrees about x, the camera looks straight down on the
			// grid.
			cam.transform.rotation = Quaternion.Euler (90f, 0f, 0f);
			Transform grid = Obj ("MachineMouseMaze Grid", null, typeof (MeshRenderer)).transform;
			// Block sizes are scaled by ten here: wall 1 at (-0.25, 0), 0.1 by 0.4, becomes a box
			// centred at world (-2.5, 1, 0) and 1 by 4 units.
			grid.localScale = new Vector3 (10f, 1f, 10f);
			Block ("wall north", grid, 0f, 0.45f, 1f, 0.1f);
			Block ("wall south", grid, 0f, -0.45f, 1f, 0.1f);
			Block ("wall east", grid, 0.45f, 0f, 0.1f, 1f);
			Block ("wall west", grid, -0.45f, 0f, 0.1f, 1f);
			Block ("wall 1", grid, -0.25f, 0f, 0.1f, 0.4f);
			Block ("wall 2", grid, 0.1f, 0.15f, 0.4f, 0.1f);
			Block ("wall 3", grid, 0.15f, -0.2f, 0.1f, 0.2f);
			Block ("target", grid, 0.05f, 0.25f, 0.05f, 0.05f);
			GameObject player = Obj ("MachineMouseMaze Player", null, typeof (SphereCollider), typeof (MachineMouseMaze_Player));
			// The sensor sits 5 units along the player's local z axis.
			Obj ("MachineMouseMaze Player Sensor", player.transform, typeof (BoxCollider), typeof (MachineMouseMaze_PlayerSensor)).transform.localPosition = new Vector3 (0f, 0f, 5f);
			Obj ("MachineMouseMaze Camera Player", player.transform, typeof (Camera));
		}

		// a box in the grid's space, from x, z and its width and depth
		static void Block (string name, Transform grid, float x, float z, float w, float d)
		{
			Transform t = Obj (name, grid, typeof (MeshRenderer), typeof (BoxCollider)).transform;
			t.localPosition = new Vector3 (x, 1f, z);
			t.localScale = new Vector3 (w, 2f, d);
		}
	}
}
