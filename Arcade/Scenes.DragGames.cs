using UnityEngine;
using UnityEngine.UI;

namespace Arcade
{
	// the drag and walk games: LineOverDots, FreelyConfined, ScratchyAndItchy, RoomAfterRoom
	public static partial class Scenes
	{
		static void scene_lineoverdots ()
		{
			Module ("LineOverDots", typeof (LineOverDots_MainCamera));
			Obj ("LineOverDots Layer Targets", null);
			// a dot: a small sprite, 8 texels of the placeholder
			GameObject dot = Obj ("LineOverDots Target", null);
			dot.AddComponent<SpriteRenderer> ().sprite = Sprite.Create (Resources.Load<Texture2D> (dot.name), new Rect (0, 0, 8, 8), Vector2.one * 0.5f);
			Obj ("Id", dot.transform, typeof (TextMesh), typeof (MeshRenderer));
			Obj ("LineOverDots Trail", null);
		}

		static void scene_freelyconfined ()
		{
			Module ("FreelyConfined", typeof (FreelyConfined_MainCamera));
			Ui ("Image", GameObject.Find ("FreelyConfined UI/Canvas").transform, typeof (Image));
			Obj ("FreelyConfined Layer Targets", null);
			SpriteObj ("FreelyConfined Target", null, typeof (BoxCollider2D));
			SpriteObj ("FreelyConfined Ground", null);
			SpriteObj ("Arm", Obj ("FreelyConfined Sling", null, typeof (Rigidbody2D)).transform);
			SpriteObj ("FreelyConfined Projectile", null, typeof (Rigidbody2D), typeof (BoxCollider2D));
		}

		static void scene_scratchyanditchy ()
		{
			Module ("ScratchyAndItchy", typeof (ScratchyAndItchy_MainCamera));
			// a tile: the script paints its sprite at half the screen's height, a quarter of that keeps the six in view
			GameObject target = Obj ("ScratchyAndItchy Target", null, typeof (SpriteRenderer));
			target.transform.localScale = Vector3.one * 0.25f;
			Obj ("Part Type", target.transform, typeof (TextMesh), typeof (MeshRenderer));
			Obj ("Parent Type", target.transform, typeof (TextMesh), typeof (MeshRenderer));
			Obj ("ScratchyAndItchy Role Head", null);
			Obj ("ScratchyAndItchy Role Body", null);
		}

		static void scene_roomafterroom ()
		{
			Module ("RoomAfterRoom", typeof (RoomAfterRoom_MainCamera));
			SpriteObj ("RoomAfterRoom Player", null, typeof (Animator));
		}
	}
}
