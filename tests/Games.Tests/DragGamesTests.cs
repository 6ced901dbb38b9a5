/*
 * Drives the four games with pointer scripts through Play and checks score text, renderer state
 * and object positions. Helpers find a numbered dot by its TextMesh label, join two dots with a
 * press, drag and release, and collect ScratchyAndItchy tiles by the object they sit under, naming
 * each from its "Parent Type" and "Part Type" texts, e.g. "chef head". Screen turns a world
 * position into pixels with the main camera for position checks.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	// LineOverDots, FreelyConfined, ScratchyAndItchy and RoomAfterRoom, played through their scenes
	public class DragGamesTests
	{
		static Vector3 Screen (GameObject g) { return Camera.main.WorldToScreenPoint (g.transform.position); }

		static GameObject Dot (int id)
		{
			foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh> ()) {
				// Only labels whose parent name ends in "(Clone)" count; null when no such dot
				// carries the number.
				if (t.text == id.ToString () && t.transform.parent.name.EndsWith ("(Clone)")) return t.transform.parent.gameObject;
			}
			return null;
		}

		static void Join (Play p, int from, int to)
		{
			p.Run ("down " + Play.At (Dot (from).transform.position), "drag " + Play.At (Dot (to).transform.position), "up " + Play.At (Dot (to).transform.position));
		}

		static Play LineOverDots ()
		{
			// Seed 5 fixes where the dots are placed.
			UnityEngine.Random.InitState (5);
			return new Play ("scene_lineoverdots").Run ("tap 640 360", "wait 0.1");
		}

		[Fact]
		public void LineOverDotsJoiningAllTenDotsEndsAndShowsThePicture ()
		{
			Play p = LineOverDots ();
			SpriteRenderer picture = GameObject.Find ("LineOverDots Background").GetComponent<SpriteRenderer> ();
			Join (p, 0, 1);
			p.Run ("wait 0.1");

			// A line is named after the dots it joins, and the score counts dots joined, so one
			// line gives 2/10.
			Assert.Contains ("\"LineOverDots Layer Targets/LineOverDots Line 0,1\"", p.Look ());
			Assert.Contains ("Score:2/10", p.Look ());
			Assert.False (picture.enabled);
			// Joining 2-3, 4-5, 6-7 and 8-9 covers all ten dots, which ends the game and shows the
			// picture.
			for (int i = 2; i < 10; i += 2) Join (p, i, i + 1);
			p.Run ("wait 0.1");
			Assert.Contains ("Score:10/10\\nGame Ended. Tap Again.", p.Look ());
			Assert.True (picture.enabled);
			p.Run ("tap 640 360");
			Assert.Contains ("Tap Background to Start.", p.Look ());
		}

		[Fact]
		public void LineOverDotsCountsDistinctDotsAndEndsAfterTenSeconds ()
		{
			Play p = LineOverDots ();
			Join (p, 0, 1);
			Join (p, 1, 2);
			Join (p, 1, 0);
			p.Run ("down 300 600", "drag " + Play.At (Dot (3).transform.position), "up " + Play.At (Dot (3).transform.position), "wait 0.1");

			string look = p.Look ();
			Assert.Contains ("Score:3/10", look);
			Assert.Contains ("Line 1,0", look);
			Assert.DoesNotContain ("Line 0,1", look);
			Assert.DoesNotContain ("Game Ended", look);
			// Without further joins the game ends by itself within ten seconds.
			p.Run ("wait 10");
			Assert.Contains ("Score:3/10\\nGame Ended. Tap Again.", p.Look ());
		}

		[Fact]
		public void FreelyConfinedSlingFollowsThePointerAndAProjectileOnATargetScores ()
		{
			UnityEngine.Random.InitState (1);
			// After the start tap, pressing and dragging moves the sling to the pointer.
			Play p = new Play ("scene_freelyconfined").Run ("tap 640 360", "down 400 500", "drag 500 450");
			GameObject sling = GameObject.Find ("FreelyConfined Sling");
			GameObject shot = GameObject.Find ("FreelyConfined Projectile");
			GameObject target = GameObject.Find ("FreelyConfined Target(Clone)");

			Assert.Equal ("500 450", Play.At (sling.transform.position));
			Assert.Equal (1000, Screen (target).x, 0);
			p.Run ("up 500 450", "wait 0.3");
			Assert.True (Screen (sling).y < 440 && sling.transform.rotation != Quaternion.identity);
			// the sling's knock (the stand-in has no collision response): the projectile flies at the target
			shot.transform.position = Vector3.zero;
			// Launched from the origin at three times the target's position, the shot reaches the
			// target in about a third of a second, inside the 0.5 s wait.
			shot.GetComponent<Rigidbody2D> ().velocity = (Vector2)target.transform.position * 3f;
			p.Run ("wait 0.5");
			// The pattern's "\\\\n" matches a literal backslash-n in Look's text; the score is a
			// multiple of ten from 10 to 90.
			Assert.Matches ("Score:[1-9]0\\\\n", p.Look ());
			Assert.True (target == null);
			// The hit target is destroyed and another target clone takes its place.
			Assert.NotNull (GameObject.Find ("FreelyConfined Target(Clone)"));
			shot.transform.position = new Vector3 (0f, -20f, 0f);
			p.Run ("wait 0.1");
			// Placed far below, the projectile is back between -0.1 and 0 after 0.1 s.
			Assert.InRange (shot.transform.position.y, -0.1f, 0f);
			p.Run ("wait 10");
			Assert.Contains ("Game Ended. Tap Again.", p.Look ());
		}

		static List<GameObject> Tiles (string under)
		{
			List<GameObject> r = new List<GameObject> ();
			foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh> ()) {
				// A tile is the parent of a "Part Type" text, grouped by its own parent's name:
				// the six loose tiles sit under "ScratchyAndItchy Background".
				if (t.name == "Part Type" && t.transform.parent.parent != null && t.transform.parent.parent.name == under) r.Add (t.transform.parent.gameObject);
			}
			return r;
		}

		static string Kind (GameObject tile)
		{
			return tile.transform.Find ("Parent Type").GetComponent<TextMesh> ().text + " " + tile.transform.Find ("Part Type").GetComponent<TextMesh> ().text;
		}

		static GameObject Tile (string kind)
		{
			return Tiles ("ScratchyAndItchy Background").Find (t => Kind (t) == kind);
		}

		[Fact]
		public void ScratchyAndItchyRoleTilesInBothSlotsEndTheGame ()
		{
			Play p = new Play ("scene_scratchyanditchy").Run ("tap 640 600");
			string role = Regex.Match (p.Look (), "Role : (\\w+)").Groups [1].Value;
			// The other role is whichever of chef and doctor the player was not given.
			string other = role == "chef" ? "doctor" : "chef";

			Assert.Equal (6, Tiles ("ScratchyAndItchy Background").Count);
			p.Run ("tap " + Play.At (Tile (other + " head").transform.position), "wait 0.1");
			// A wrong head still fills the head slot without ending the game; the matching head
			// later replaces it.
			Assert.Equal (other + " head", Kind (Tiles ("ScratchyAndItchy Role Head") [0]));
			p.Run ("tap " + Play.At (Tile (role + " body").transform.position), "wait 0.1");
			Assert.DoesNotContain ("Game Ended", p.Look ());
			p.Run ("tap " + Play.At (Tile (role + " head").transform.position), "wait 0.1");
			Assert.Equal (role + " head", Kind (Tiles ("ScratchyAndItchy Role Head") [0]));
			Assert.Contains ("Game Ended. Tap Again.", p.Look ());
			p.Run ("tap 640 600");
			Assert.Contains ("Tap to Start.", p.Look ());
		}

		[Fact]
		public void ScratchyAndItchyTilesWearTheirRolesColours ()
		{
			new Play ("scene_scratchyanditchy").Run ("tap 640 600");
			Dictionary<string, Color> colours = new Dictionary<string, Color> {
				{ "chef head", Color.white }, { "chef body", Color.white }, { "doctor head", Color.cyan },
				{ "doctor body", Color.cyan }, { "tradesman head", Color.yellow }, { "tradesman body", Color.red }
			};

			// Tradesman head and body wear different colours, while chef and doctor tiles each
			// share one colour.
			foreach (KeyValuePair<string, Color> kc in colours) Assert.Equal (kc.Value, Tile (kc.Key).GetComponent<SpriteRenderer> ().color);
		}

		[Fact]
		public void RoomAfterRoomWalkerCrossesTheRoomAndTheNextRoomLoads ()
		{
			Play p = new Play ("scene_roomafterroom").Run ("wait 0.5");
			GameObject walker = GameObject.Find ("RoomAfterRoom Player");
			Color room = GameObject.Find ("RoomAfterRoom Background").GetComponent<SpriteRenderer> ().color;

			// The room takes one of three colours, each at alpha 0.75.
			Assert.Contains (room, new Color[] { new Color (1, 1, 1, 0.75f), new Color (0, 0, 0, 0.75f), new Color (0.5f, 0.5f, 0.5f, 0.75f) });
			Assert.True (walker.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).fullPathHash == Animator.StringToHash ("Base Layer.character_walk"));
			// After a tap the walker keeps walking and passes x 500 pixels.
			p.Run ("wait 3", "tap 640 360", "wait 0.5");
			Assert.True (walker.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).fullPathHash == Animator.StringToHash ("Base Layer.character_walk"));
			Assert.True (Screen (walker).x > 500);
			p.Run ("wait 4");
			Assert.True (walker == null);
			// Within four seconds the walker is destroyed and a new one starts left of x 460
			// pixels.
			Assert.True (Screen (GameObject.Find ("RoomAfterRoom Player")).x < 460);
		}

		[Fact]
		public void RoomAfterRoomWalkerWaitsAtAQuarterUntilTheRoomIsTapped ()
		{
			// Left alone, the walker stops at x 460 pixels and idles; the tap at x 100 does not
			// move it on, the tap at x 900 does.
			Play p = new Play ("scene_roomafterroom").Run ("wait 4", "tap 100 360", "wait 1");
			GameObject walker = GameObject.Find ("RoomAfterRoom Player");

			Assert.Equal (460f, Screen (walker).x, 2);
			Assert.True (walker.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).fullPathHash == Animator.StringToHash ("Base Layer.character_idle"));
			p.Run ("tap 900 360", "wait 0.1");
			Assert.True (Screen (walker).x > 470);
		}
	}
}
