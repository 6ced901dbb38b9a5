/*
 * Tests RatBy, RatByBoss and RatByTwo by finding where Look shows an object and tapping at that
 * point. At turns a name pattern into a Match of its screen x and y, TapOn turns that Match into a
 * tap command, and PlayRatBy drives a whole RatBy round with a rule that decides which ammunitions
 * to collect. RatByBoss takes its boss type from the static MyBossTypeSet, which is set before
 * that scene starts. Cell and Light read RatByTwo's tiles by name and by brightness to work out
 * which targets the rat should eat.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class RatByGamesTests
	{
		// where look shows an object on the screen, null when it shows none
		static Match At (string look, string name)
		{
			// groups 1 and 2 hold x and y; name is used as a pattern, so a name with its own group
			// pushes x and y to groups 2 and 3
			Match m = Regex.Match (look, "object \"" + name + "\" at \\((-?\\d+), (-?\\d+)\\)");
			return m.Success ? m : null;
		}

		static string TapOn (Play p, string name)
		{
			// the name is escaped so that parentheses and other pattern characters match literally
			Match m = At (p.Look (), Regex.Escape (name));
			Assert.NotNull (m);
			return "tap " + m.Groups [1].Value + " " + m.Groups [2].Value;
		}

		// RatBy until it ends or leaves: the rat is sent to each ammunition's height while collect says so, else away from it
		static string PlayRatBy (Play p, System.Func<string, bool> collect)
		{
			// keeps the last ammunition kind seen, and stays null if none appears
			string ammo = null;
			p.Run ("tap 640 360");
			// at most 120 rounds of 0.3 s; the loop stops once the scene changes, as it does when
			// RatBy loads the boss scene
			for (int i = 0; i < 120 && Host.ActiveScene == "scene_ratby"; i++) {
				string look = p.Look ();
				if (look.Contains ("Game Ended")) break;
				// group 1 captures the ammunition kind, so the y coordinate is in group 3
				Match m = At (look, "RatBy (Loudspeaker|Prohibit)\\(Clone\\)");
				if (m != null) {
					ammo = m.Groups [1].Value;
					int y = int.Parse (m.Groups [3].Value);
					// taps at x 300 on the ammunition's height to collect it, or else on the other
					// half of the screen: an ammunition above y 360 sends the rat to 40, any other
					// to 680
					p.Run ("tap 300 " + (collect (look) ? y : y > 360 ? 40 : 680));
				}
				p.Run ("wait 0.3");
			}
			return ammo;
		}

		[Fact]
		public void RatByCollectsThreeAmmunitionsAndHandsTheBossTypeOnToRatByBoss ()
		{
			Play p = new Play ("scene_ratby");
			Assert.Contains ("Ammunition:0/0\\nTap to Start.", p.Look ());

			// collecting every ammunition makes three in a row and loads scene_ratbyboss, where
			// the last kind seen picks the boss text
			string ammo = PlayRatBy (p, look => true);

			Assert.Equal ("scene_ratbyboss", Host.ActiveScene);
			Assert.Contains (ammo == "Loudspeaker" ? "Enter Bat Cave.\\nUse sound to distract bats." : "It's nobody.\\nGive silent treatment to ignore.", p.Look ());
		}

		[Fact]
		public void RatByTalliesCollectedAndMissedAndEndsAfterThreeWithoutAll ()
		{
			Play p = new Play ("scene_ratby");

			// collects only while the tally reads 0/0, so one ammunition is caught and the next
			// two are missed; the game then ends at 1/3 and stays in RatBy
			PlayRatBy (p, look => look.Contains ("Ammunition:0/0"));

			Assert.Equal ("scene_ratby", Host.ActiveScene);
			Assert.Contains ("Ammunition:1/3\\nGame Ended. Tap Again.", p.Look ());
			p.Run ("tap 640 360");
			Assert.Contains ("Ammunition:0/0\\nTap to Start.", p.Look ());
		}

		[Fact]
		public void RatByBossThrowsAtTheTappedPointAndAHitWinsThenATapGoesBackToRatBy ()
		{
			// set before the scene starts, the way RatBy hands the boss type on
			RatByBoss_MainCamera.MyBossTypeSet = RatBy_MainCamera.BOSSTYPE_BAT;
			Play p = new Play ("scene_ratbyboss");
			Assert.Contains ("Tap to Start.\\nEnter Bat Cave.\\nUse sound to distract bats.", p.Look ());

			p.Run ("tap 640 360", "wait 4.5");
			Assert.NotNull (At (p.Look (), "RatByBoss Bat\\(Clone\\)/Body"));
			// 4.5 s after the start the bat is on screen, and a throw at 640 533 hits it
			p.Run ("tap 640 533", "wait 0.1");
			Assert.Contains ("Hits:1/1\\nGame Ended. Tap Again.", p.Look ());

			p.Run ("tap 640 360");
			Assert.Equal ("scene_ratby", Host.ActiveScene);
		}

		[Fact]
		public void RatByBossEndsOnThreeMissesOrWhenTheBossReachesTheLeftEdge ()
		{
			RatByBoss_MainCamera.MyBossTypeSet = RatBy_MainCamera.BOSSTYPE_NOBODY;
			Play p = new Play ("scene_ratbyboss").Run ("tap 640 360", "wait 1");
			for (int i = 0; i < 2; i++) {
				// each throw at 100 100 misses, and after 2.1 s the tally shows one more miss
				p.Run ("tap 100 100", "wait 2.1");
				Assert.Contains ("Hits:0/" + (i + 1) + "\\n\"", p.Look ());
			}
			p.Run ("tap 100 100", "wait 2.1");
			Assert.Contains ("Hits:0/3\\nGame Ended. Tap Again.", p.Look ());

			RatByBoss_MainCamera.MyBossTypeSet = RatBy_MainCamera.BOSSTYPE_NOBODY;
			// a fresh run with no throws: at 9 s the nobody boss is on screen, and 1.5 s later it
			// has reached the left edge, which ends the game at 0/0
			p = new Play ("scene_ratbyboss").Run ("tap 640 360", "wait 9");
			Assert.NotNull (At (p.Look (), "RatByBoss Nobody\\(Clone\\)/Body"));
			p.Run ("wait 1.5");
			Assert.Contains ("Hits:0/0\\nGame Ended. Tap Again.", p.Look ());
		}

		static Transform Cell (Transform grid, int i, int j) { return grid.Find ("RatByTwo Cell " + i + "," + j); }
		/// <summary>
		/// a tile counts as light when its Quad's colour has a grayscale above 0.5
		/// </summary>
		static bool Light (Transform cell) { return cell.Find ("Quad").GetComponent<Renderer> ().material.color.grayscale > 0.5f; }

		[Fact]
		public void RatByTwoWalksTheRatOnTappedTilesEatsTargetsAndEndsAfterTenSeconds ()
		{
			Play p = new Play ("scene_ratbytwo").Run ("tap 640 360", "wait 0.2");
			Transform grid = GameObject.Find ("RatByTwo Grid(Clone)").transform;
			Transform rat = GameObject.Find ("RatByTwo Player(Clone)").transform;
			for (int i = 0; i < 5; i++) {
				for (int j = 0; j < 5; j++) {
					// a target stands on each light tile except the middle one, 2,2, where the rat
					// starts
					Assert.Equal (Light (Cell (grid, i, j)) && (i != 2 || j != 2), Cell (grid, i, j).Find ("RatByTwo Target(Clone)") != null);
				}
			}
			Assert.Equal (Cell (grid, 2, 2).position.x, rat.position.x);

			// tapping tile 4,2 walks the rat from 2,2 to 4,2
			p.Run (TapOn (p, "RatByTwo Cell 4,2/Quad"), "wait 2.2");
			Assert.Equal (Cell (grid, 4, 2).position.z, rat.position.z);
			Assert.Equal (Cell (grid, 4, 2).position.x, rat.position.x, 3);
			int eaten = 0;
			for (int i = 2; i < 5; i++) eaten += Light (Cell (grid, i, 2)) ? 1 : 0;
			// the expected score is 10 for each light tile from 2,2 to 4,2
			Assert.Contains ("Score:" + (eaten * 10) + "\\n", p.Look ());

			// 0.2 + 2.2 + 8 s passes the game's ten seconds
			p.Run ("wait 8");
			Assert.Contains ("Game Ended. Tap Again.", p.Look ());
			p.Run ("tap 640 360");
			Assert.Contains ("Time:0 Score:0\\nTap to Start.", p.Look ());
		}

		[Fact]
		public void RatByTwoShiftsTheBoardFiveTheWayOfTheExitTheRatStepsOnto ()
		{
			Play p = new Play ("scene_ratbytwo").Run ("tap 640 360", "wait 0.2");
			// stepping onto the east exit shifts the grid by 5 along x, shows Position:[5,0], and
			// leaves the rat on cell 0,2's x
			p.Run (TapOn (p, "RatByTwo celldepart east/Quad"), "wait 3.2");
			Transform grid = GameObject.Find ("RatByTwo Grid(Clone)").transform;
			Assert.Equal (new Vector3 (5f, 0f, 0f), grid.position);
			Assert.Contains ("Position:[5,0]", p.Look ());
			Assert.Equal (Cell (grid, 0, 2).position.x, GameObject.Find ("RatByTwo Player(Clone)").transform.position.x, 1);

			p.Run (TapOn (p, "RatByTwo celldepart north/Quad"), "wait 3.6");
			Assert.Contains ("Position:[5,5]", p.Look ());
			// after the north exit the board stands at [5,5] and still shows all 25 tiles
			Assert.Equal (25, Regex.Matches (p.Look (), "object \"RatByTwo Cell \\d,\\d/Quad\"").Count);

			// the direction sensor shows or hides the exit tiles
			RatByTwo_MainCamera main = GameObject.Find ("RatByTwo Main Camera").GetComponent<RatByTwo_MainCamera> ();
			main.SetGridDirectionSensor (false);
			Assert.Null (At (p.Look (), "RatByTwo celldepart \\w+/Quad"));
			main.SetGridDirectionSensor (true);
			// turning the sensor back on shows all four exit tiles again
			Assert.Equal (4, Regex.Matches (p.Look (), "object \"RatByTwo celldepart \\w+/Quad\"").Count);

			// a rat that comes anew stands on the middle tile of the shifted board
			UnityEngine.Object.Destroy (GameObject.Find ("RatByTwo Player(Clone)"));
			// one short wait lets a replacement rat appear
			p.Run ("wait 0.1");
			Transform rat = GameObject.Find ("RatByTwo Player(Clone)").transform;
			Assert.Equal (Cell (grid, 2, 2).position.x, rat.position.x, 3);
			Assert.Equal (Cell (grid, 2, 2).position.z, rat.position.z, 3);
		}
	}
}
