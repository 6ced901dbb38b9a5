/*
 * Plays the BoardReality board, its boss scene and BandOfBandits through scripted taps, clicks,
 * drags, tilts and waits given to Play, then checks scene objects and the text that Look returns.
 * Tests that depend on chance fix the seed with Random.InitState before building the scene, so die
 * rolls, target cells and enemy placement repeat from run to run. Small helpers read a cell's grid
 * coordinate from its name, name a cell's continent from its Quad colour, gather bandits by team,
 * read a bandit's power from its bar and find a free cell. BanditsTeam runs the three setup steps
 * that both BandOfBandits tests start from.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class BoardGamesTests
	{
		/// <summary>
		/// The name ends in the coordinate, e.g. "BoardReality Cell 4,4"; the text after the last
		/// space, "4,4", is turned into a two-element coordinate by GetString2dIntCoord.
		/// </summary>
		static int[] Coord (GameObject cell) { return MiniArcadeThree_MainCamera.GetString2dIntCoord (cell.name.Substring (cell.name.LastIndexOf (' ') + 1)); }

		static string Continent (GameObject cell)
		{
			Color c = cell.transform.Find ("Quad").GetComponent<Renderer> ().material.color;
			// Any colour outside these four, as on the ring's corner cells, gives "none".
			return c == Color.red ? "australia" : c == Color.yellow ? "asia" : c == Color.green ? "europe" : c == Color.blue ? "africa" : "none";
		}

		[Fact]
		public void BoardRealityPawnWalksTheRingOnTheDieAndLandingOnTheTargetOpensItsContinent ()
		{
			UnityEngine.Random.InitState (1);
			// The centre tap starts the game; the short wait lets the board spawn the target and
			// pawn before they are looked up.
			Play p = new Play ("scene_boardreality").Run ("tap 640 360", "wait 0.2");
			// The target's parent is the ring cell it sits on, so this is the continent the boss
			// scene must open later.
			string continent = Continent (GameObject.Find ("BoardReality Target(Clone)").transform.parent.gameObject);
			Animator pawn = GameObject.Find ("BoardReality Player(Clone)").GetComponent<Animator> ();
			Assert.Contains ("Position:[]", p.Look ());

			p.Run ("click \"BoardReality Button Die\"");
			// A click starts the walk animation at once and shows the rolled value on the die's
			// label.
			Assert.True (pawn.GetBool ("aWalk"));
			string die = GameObject.Find ("BoardReality Button Die/Text").GetComponent<UnityEngine.UI.Text> ().text;
			Assert.Matches ("^[1-6]$", die);
			p.Run ("wait 1");
			Assert.False (pawn.GetBool ("aWalk"));
			// After a second the pawn has stopped, the grid's MyGoToIndex equals the roll and the
			// die label is back to "0".
			Assert.Equal (int.Parse (die), Play.Find<BoardReality_Grid> ().MyGoToIndex);
			Assert.Matches ("Position:\\[(Australia|Asia)\\]", p.Look ());
			Assert.Contains ("Die/Text\": \"0\"", p.Look ());

			// Rolls repeat, at most 60 times, until landing on the target switches scene; the cap
			// keeps a missed target from looping forever.
			for (int i = 0; i < 60 && Host.ActiveScene == "scene_boardreality"; i++) p.Run ("click \"BoardReality Button Die\"", "wait 1");
			Assert.Equal ("scene_boardrealityboss", Host.ActiveScene);
			Assert.Equal (continent, BoardRealityBoss_MainCamera.MyLocation);
			// The boss skybox uses the continent's street view, e.g. "Streetviews/asia_front" when
			// the target was on an Asia cell.
			Assert.Equal ("Streetviews/" + continent + "_front", Play.Find<Skybox> ().material.GetTexture ("_FrontTex").name);
		}

		[Fact]
		public void BoardRealityBossTurnsWithTheGyroAndATapReturnsToTheBoard ()
		{
			// MyLocation is static and is set before the scene loads, so the skybox picks the
			// africa textures.
			BoardRealityBoss_MainCamera.MyLocation = "africa";
			Play p = new Play ("scene_boardrealityboss").Run ("wait 0.1");
			Transform cam = Camera.main.transform;
			Assert.Equal ("Streetviews/africa_up", Play.Find<Skybox> ().material.GetTexture ("_UpTex").name);
			Assert.True (Input.gyro.enabled);
			Vector3 rest = cam.forward;
			Assert.Contains ("scene: scene_boardrealityboss\ncamera rotation: (90, 0, 0)", p.Look ());
			// A dot product below 0.7 means the camera turned by more than about 45 degrees from
			// rest.
			p.Run ("tilt 0 90 0");
			Assert.True (Vector3.Dot (rest, cam.forward) < 0.7f);
			Assert.DoesNotContain ("camera rotation: (90, 0, 0)", p.Look ());
			// Levelling the gyro brings the camera back to its rest rotation of (90, 0, 0).
			p.Run ("tilt 0 0 0");
			Assert.Contains ("camera rotation: (90, 0, 0)", p.Look ());
			p.Run ("tap 640 360", "tap 640 360");
			Assert.Equal ("scene_boardreality", Host.ActiveScene);
		}

		[Fact]
		public void BoardRealityRingCellsRunRoundTheBoardColouredByContinent ()
		{
			new Play ("scene_boardreality").Run ("tap 640 360", "wait 0.2");
			BoardReality_Grid grid = Play.Find<BoardReality_Grid> ();

			// The ring is the border of a 5x5 grid with coordinates 0 to 4: 5 * 4 - 4 = 16 cells,
			// starting at corner 4,4.
			Assert.Equal (16, grid.MyCells.Length);
			Assert.Equal ("BoardReality Cell 4,4", grid.MyCells [0].name);
			for (int i = 0; i < 16; i++) {
				int[] a = Coord (grid.MyCells [i]), b = Coord (grid.MyCells [(i + 1) % 16]);
				// Each cell is one step from the next, including cell 15 back to cell 0, so the
				// ring is closed.
				Assert.Equal (1, Math.Abs (a [0] - b [0]) + Math.Abs (a [1] - b [1]));
				// Corners (both coordinates 0 or 4) are uncoloured; otherwise y 0 is Asia, y 4
				// Africa, x 0 Europe and x 4 Australia, e.g. (4,2) is Australia and (2,0) Asia.
				string expected = (a [0] % 4 == 0 && a [1] % 4 == 0) ? "none" : a [1] == 0 ? "asia" : a [1] == 4 ? "africa" : a [0] == 0 ? "europe" : "australia";
				Assert.Equal (expected, Continent (grid.MyCells [i]));
			}
			// The target is never on an uncoloured corner.
			Assert.NotEqual ("none", Continent (grid.MyTargetCell));
		}

		static BandOfBandits_Player[] Team (string type)
		{
			return Array.FindAll (UnityEngine.Object.FindObjectsOfType<BandOfBandits_Player> (), x => x.MyPlayerType == type);
		}

		/// <summary>
		/// Doubling the bar's x scale gives the power figure; the tests compare it with 10, the
		/// value power stops at.
		/// </summary>
		static float Power (BandOfBandits_Player x) { return x.MyPower.transform.localScale.x * 2f; }

		static GameObject EmptyCell ()
		{
			// Returns the "quad" child, which drops aim at, of the first unoccupied cell, or null
			// when every cell is taken.
			foreach (BandOfBandits_GridCell c in UnityEngine.Object.FindObjectsOfType<BandOfBandits_GridCell> ()) if (!c.IsCellOccupied ()) return c.transform.Find ("quad").gameObject;
			return null;
		}

		static Play BanditsTeam ()
		{
			UnityEngine.Random.InitState (5);
			Play p = new Play ("scene_bandofbandits").Run ("tap 640 650");
			Assert.Contains ("Step 1/3", p.Look ());
			// Step 1 chooses the home location; step 2 then takes five attacker picks, one per
			// human bandit.
			p.Run ("tap " + Play.At (GameObject.Find ("BandOfBandits PlayerLocationUI home").transform.position));
			Assert.Contains ("Step 2/3", p.Look ());
			for (int i = 0; i < 5; i++) p.Run ("tap " + Play.At (GameObject.Find ("BandOfBandits PlayerRoleUI attacker").transform.position));
			p.Run ("wait 1.2");
			Assert.Contains ("Step 3/3", p.Look ());
			return p;
		}

		[Fact]
		public void BandOfBanditsTeamIsPlacedMovedAndFightsToTheEnd ()
		{
			Play p = BanditsTeam ();
			BandOfBandits_Player mine = Team ("human") [0];
			Assert.Equal (5, Team ("human").Length);
			GameObject cell = EmptyCell ();
			// Dropping on a cell reparents the bandit under a child of that cell, hence the
			// parent.parent check.
			p.Run ("down " + Play.At (mine.transform.position), "up " + Play.At (cell.transform.position));
			Assert.Same (cell.transform.parent, mine.transform.parent.parent);

			p.Run ("tap " + Play.At (GameObject.Find ("BandOfBandits PlayerTeamUI button").transform.position), "wait 0.1");
			Assert.Contains ("Move: [ Drag/Drop to empty space ]", p.Look ());
			BandOfBandits_Player other = Array.Find (Team ("machine"), x => x.MyRoleType == "attacker");
			GameObject next = null;
			// Scans the cells next to the machine attacker; the last free one found is used.
			foreach (GameObject c in Play.Find<BandOfBandits_Grid> ().GetAdjacentCellList (other.transform.parent.parent.gameObject)) if (!c.GetComponent<BandOfBandits_GridCell> ().IsCellOccupied ()) next = c.transform.Find ("quad").gameObject;
			p.Run ("down " + Play.At (mine.transform.position), "up " + Play.At (next.transform.position));
			Assert.Same (next.transform.parent, mine.transform.parent.parent);
			// Dropping onto an enemy makes it the bandit's target.
			p.Run ("down " + Play.At (mine.transform.position), "up " + Play.At (other.transform.position));
			Assert.Same (other.gameObject, mine.MyPlayerTarget);
			p.Run ("wait 2");
			Assert.True (Power (other) < 10f);
			p.Run ("wait 3");
			// Within a few more seconds the machine side has also hurt a human bandit.
			Assert.Contains (Team ("human"), x => Power (x) < 10f);
			// Waits at most 60 seconds for the fight to end; with seed 5 the human side loses.
			for (int i = 0; i < 60 && !p.Look ().Contains ("Game Ended"); i++) p.Run ("wait 1");
			Assert.Contains ("You lose.\\nGame Ended. Tap Again.", p.Look ());
			p.Run ("tap 640 360");
			Assert.Contains ("Tap to Start.", p.Look ());
		}

		[Fact]
		public void BandOfBanditsPowerAdjacencyAndTheWin ()
		{
			Play p = BanditsTeam ();
			BandOfBandits_Grid grid = Play.Find<BandOfBandits_Grid> ();
			Func<int, int, GameObject> cell = (i, j) => grid.MyCells [i, j];
			Assert.True (grid.IsAdjacentCells (cell (5, 5), cell (6, 4)));
			Assert.True (grid.IsAdjacentCells (cell (0, 0), cell (1, 1)));
			// Adjacency includes diagonals but not cells two steps apart.
			Assert.False (grid.IsAdjacentCells (cell (5, 5), cell (7, 5)));
			Assert.False (grid.IsAdjacentCells (cell (0, 10), cell (0, 8)));
			// The list includes the cell itself: a 2x2 block in corner (10,0) gives 4, a 3x3 block
			// round (3,7) gives 9.
			Assert.Equal (4, grid.GetAdjacentCellList (cell (10, 0)).Count);
			Assert.Equal (9, grid.GetAdjacentCellList (cell (3, 7)).Count);

			p.Run ("tap " + Play.At (GameObject.Find ("BandOfBandits PlayerTeamUI button").transform.position), "wait 0.1");
			BandOfBandits_Player one = Team ("human") [0];
			// MyPowerValue is non-public, so it is set and read through reflection.
			PropertyInfo power = typeof (BandOfBandits_Player).GetProperty ("MyPowerValue", BindingFlags.NonPublic | BindingFlags.Instance);
			power.SetValue (one, 9);
			one.SetDefended ();
			one.SetDefended ();
			// Two defends from 9 end at 10, so power tops out at 10.
			Assert.Equal (10, power.GetValue (one));
			for (int i = 0; i < 9; i++) one.SetAttacked ();
			one.SetDefended ();
			Assert.Equal (1, power.GetValue (one));
			one.SetAttacked ();
			one.SetAttacked ();
			// Two attacks from 1 end at 0, so power does not go below 0.
			Assert.Equal (0, power.GetValue (one));
			p.Run ("wait 0.1");
			// At 0 the bandit is destroyed within a frame; Unity's == compares a destroyed object
			// equal to null.
			Assert.True (one == null);

			// With every machine bandit removed the human side wins.
			foreach (BandOfBandits_Player m in Team ("machine")) UnityEngine.Object.Destroy (m.gameObject);
			p.Run ("wait 0.1");
			Assert.Contains ("You win.\\nGame Ended. Tap Again.", p.Look ());
		}
	}
}
