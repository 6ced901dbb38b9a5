/*
 * Builds the three RatBy scenes. Template makes a root object at (0, -30, 0). Each scene adds its
 * Module and then such templates, some with child meshes, for the scripts to clone.
 */
using UnityEngine;

namespace Arcade
{
	// the RatBy games (3D): templates wait off stage until the scripts clone them
	public static partial class Scenes
	{
		static readonly Vector3 offStage = new Vector3 (0f, -30f, 0f);

		static GameObject Template (string name, params System.Type[] components)
		{
			GameObject g = Obj (name, null, components);
			// The parent is null, so this world position is also the local one.
			g.transform.position = offStage;
			return g;
		}

		static void scene_ratby ()
		{
			Module ("RatBy", typeof (RatBy_MainCamera));
			Template ("RatBy Player", typeof (MeshRenderer), typeof (Animator));
			Template ("RatBy Loudspeaker", typeof (MeshRenderer));
			Template ("RatBy Prohibit", typeof (MeshRenderer));
		}

		static void scene_ratbyboss ()
		{
			Module ("RatByBoss", typeof (RatByBoss_MainCamera));
			Template ("RatByBoss Player", typeof (MeshRenderer), typeof (Animator));
			foreach (string boss in new[] { "Bat", "Nobody" }) {
				Obj ("Body", Template ("RatByBoss " + boss, typeof (Animator)).transform, typeof (MeshRenderer), typeof (BoxCollider));
			}
			Template ("RatByBoss Loudspeaker", typeof (MeshRenderer));
			Template ("RatByBoss Prohibit", typeof (MeshRenderer));
		}

		static void scene_ratbytwo ()
		{
			Module ("RatByTwo", typeof (RatByTwo_MainCamera));
			// The camera goes under the grid template with depth 1 and is switched off; in Unity,
			// a camera of greater depth draws after those of lower depth.
			GameObject camera = Obj ("Camera", Template ("RatByTwo Grid").transform, typeof (Camera), typeof (AudioListener));
			camera.GetComponent<Camera> ().depth = 1f;
			camera.SetActive (false);
			// a quad: flat, 1x1
			Obj ("Quad", Template ("RatByTwo Cell").transform, typeof (MeshRenderer), typeof (MeshCollider)).transform.localScale = new Vector3 (1f, 1f, 0f);
			Template ("RatByTwo Player", typeof (MeshRenderer), typeof (Animator));
			// Target holds kylesmile, which holds a Curve and a Cylinder; the Cylinder holds
			// kylesmile (1) with a second Curve, so two objects share the name Curve.
			Transform kyle = Obj ("kylesmile", Template ("RatByTwo Target").transform).transform;
			Obj ("Curve", kyle, typeof (MeshRenderer));
			Transform cylinder = Obj ("Cylinder", kyle, typeof (MeshRenderer)).transform;
			Obj ("Curve", Obj ("kylesmile (1)", cylinder).transform, typeof (MeshRenderer));
		}
	}
}
