/*
 * Tests TurnNJump, Hermit and MachineMouseMaze by typing commands into Play sessions and reading
 * either Look's text or objects found by name. TurnedTo waits in small steps until the player
 * faces a given angle, Headline writes a single-headline RSS file into a Feed folder, and Info
 * cuts the Hermit message out of Look. The maze tests shrink Screen to 128 by 72 before the scene
 * starts and restore 1280 by 720 in a finally block. The comma-culture test also puts
 * CurrentCulture back there, so a failing assert leaves nothing changed for later tests.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class MenuGamesTests
	{
		// waits frame by frame until the player riding a ball is turned to an angle
		static void TurnedTo (Play p, float z)
		{
			Transform player = GameObject.Find ("TurnNJump Player(Clone)").transform;
			// folds the angle difference into -180..180: a player at 359 with z 0 gives (359 - 0 +
			// 540) % 360 - 180 = -1, which is within 1 degree; the loop waits at most 40 steps of
			// 0.034 s
			for (int i = 0; i < 40 && Math.Abs ((player.eulerAngles.z - z + 540f) % 360f - 180f) > 1f; i++) p.Run ("wait 0.034");
		}

		[Fact]
		public void TurnNJumpLandsJumpsOnToTheNextBallAndEndsBelowTheView ()
		{
			UnityEngine.Random.InitState (1);
			// seed 1 fixes the ball layout, and the first landing scores 1
			Play p = new Play ("scene_turnnjump").Run ("tap 640 360", "wait 2");
			Assert.Contains ("Score:1", p.Look ());

			TurnedTo (p, 0f);
			// a tap while the player faces 0 degrees jumps onto the next ball, which sits at x 0,
			// and raises the score to 2
			p.Run ("tap 640 360", "wait 3");
			Assert.Contains ("Score:2", p.Look ());
			Transform ball = GameObject.Find ("TurnNJump Player(Clone)").transform.parent;
			Assert.StartsWith ("TurnNJump Target(Clone)", ball.name);
			Assert.Equal (0f, ball.position.x, 3);

			TurnedTo (p, 180f);
			// a tap while the player faces 180 degrees sends it off below the view, which ends the
			// game
			p.Run ("tap 640 360", "wait 2");
			Assert.Contains ("Game Ended. Tap Again.", p.Look ());
			p.Run ("tap 640 360");
			Assert.Contains ("Tap to Play.", p.Look ());
		}

		[Fact]
		public void TurnNJumpScoresOneALandingUpToAHundred ()
		{
			Play p = new Play ("scene_turnnjump").Run ("tap 640 360", "wait 2");
			TurnNJump_MainCamera game = GameObject.Find ("TurnNJump Main Camera").GetComponent<TurnNJump_MainCamera> ();
			// the score starts at 1 after the first landing, so 98 calls reach 99
			for (int i = 0; i < 98; i++) game.SetScoreAdd ();
			Assert.Contains ("Score:99\\n", p.Run ("wait 0.034").Look ());
			game.SetScoreAdd ();
			game.SetScoreAdd ();
			// two more calls make 101, which shows as 100+
			Assert.Contains ("Score:100+\\n", p.Run ("wait 0.034").Look ());
		}

		// Hermit's news feed, of one headline
		static void Headline (Feed feed, string title) { feed.Set ("news.google.com/news/rss/index", "<rss><channel><item><title>" + title + "</title></item></channel></rss>"); }

		/// <summary>
		/// takes the text after the "Hermit Info Message" key up to the end of that line; if Look
		/// has no such key, indexing [1] throws and the test fails
		/// </summary>
		static string Info (Play p) { return p.Look ().Split ("\"Hermit Info Message\": ") [1].Split ('\n') [0]; }

		[Fact]
		public void HermitFetchesTheFirstHeadlineWhenTapped ()
		{
			Play p = new Play ("scene_hermit").Run ("tap 50 50");
			Assert.DoesNotContain ("Info Message", p.Look ());
			// the first tap only starts the game, and this second tap fetches the feed
			p.Run ("tap 640 380");
			string look = p.Look ();
			// the headline keeps its first 50 characters and then gets ..., followed by word
			// counts with case folded, so City and city count as 2.city
			Assert.Contains ("\"Hermit Info Message\": \"City council backs new park as city grows - The Da...\\n2.city 1.council 1.backs", look);
			Assert.Contains ("Power:100%", look);
		}

		[Fact]
		public void HermitPowerRisesOnNewsFallsOnRepeatsWithinBounds ()
		{
			using (Feed feed = new Feed ()) {
				// offline, a tap fetches nothing, and the next tap fetches again
				Play p = new Play ("scene_hermit").Run ("tap 50 50", "tap 640 380");
				Assert.DoesNotContain ("Info Message", p.Look ());
				Headline (feed, "Old news");
				// a headline not seen before sets power to 100%
				p.Run ("tap 640 380");
				Assert.Contains ("Power:100%", p.Look ());
				// the same headline again takes 10 points off
				p.Run ("tap 640 380");
				Assert.Contains ("Power:90%", p.Look ());
				// nine more repeats take power from 90% down to 0%
				for (int i = 0; i < 9; i++) p.Run ("tap 640 380");
				Assert.Contains ("Power:0%", p.Look ());
				Headline (feed, "New news");
				p.Run ("tap 640 380");
				// a new headline raises 0% to 10%
				Assert.Contains ("Power:10%", p.Look ());
			}
		}

		[Fact]
		public void HermitRanksWordsByCountThenFirstSeen ()
		{
			using (Feed feed = new Feed ()) {
				Headline (feed, "Sun rises - Daily Sun");
				Play p = new Play ("scene_hermit").Run ("tap 50 50", "tap 640 380");
				Headline (feed, "Rain, and rain: RAIN - Daily");
				p.Run ("tap 640 380");
				// counts span both headlines with case and punctuation dropped, giving rain 3, sun
				// 2, daily 2, rises 1, and 1; sun comes before daily because it was seen first,
				// and the list stops after five words with ...
				Assert.Equal ("\"Rain, and rain: RAIN - Daily...\\n3.rain 2.sun 2.daily 1.rises 1.and ...\\n\"", Info (p));
			}
		}

		// the maze on a small screen: the brain reads every pixel of half the screen at each step
		static Play Maze (int seed)
		{
			Screen.width = 128;
			Screen.height = 72;
			UnityEngine.Random.InitState (seed);
			// the seed fixes the maze, and tap 10 10 starts it
			return new Play ("scene_machinemousemaze").Run ("tap 10 10");
		}

		/// <summary>
		/// restores the 1280 by 720 screen, on which the other tests' fixed points such as 640 360
		/// fall at the centre
		/// </summary>
		static void FullScreen () { Screen.width = 1280; Screen.height = 720; }

		[Fact]
		public void MachineMouseMazeWalksToTheCheeseAndStartsOver ()
		{
			// saved so that the finally block restores it even when an assert fails
			CultureInfo culture = CultureInfo.CurrentCulture;
			try {
				// where a decimal point is written as a comma
				CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone ();
				comma.NumberFormat.NumberDecimalSeparator = ",";
				CultureInfo.CurrentCulture = comma;
				Play p = Maze (3);
				string look = p.Look ();
				// waits in 5 s steps, at most 60 of them, until Cheese ! shows
				for (int s = 0; s < 300 && !look.Contains ("Cheese !"); s += 5) look = p.Run ("wait 5").Look ();
				Assert.Contains ("Cheese !", look);
				// the distance is made only of digits and commas, which shows it was written with
				// the comma culture; the doubled backslash in the pattern matches the backslash
				// that Look prints before n
				Assert.Matches ("Distance from Scent:[0-9,]+\\\\n#[0-9]+ Hue:4608\\\\n", look);
				GameObject mouse = GameObject.Find ("MachineMouseMaze Player");
				// the mouse has stopped within 0.2 of the object named target
				Assert.True (Vector3.Distance (mouse.transform.localPosition, GameObject.Find ("target").transform.localPosition) < 0.2f);

				// the Current button starts over and puts the mouse back on its start point
				// (-0.35, 1, -0.35)
				p.Run ("click \"MachineMouseMaze Button Current\"");
				Assert.DoesNotContain ("Cheese !", p.Look ());
				Assert.Equal (new Vector3 (-0.35f, 1f, -0.35f), mouse.transform.localPosition);
			} finally {
				CultureInfo.CurrentCulture = culture;
				FullScreen ();
			}
		}

		[Fact]
		public void MachineMouseMazeSnapsAHeadingJustBelowAFullTurnToZero ()
		{
			foreach (Type t in new[] { typeof (MachineMouseMaze_Player), typeof (MachineMouseMaze_Player1) }) {
				Component player = new GameObject ().AddComponent (t);
				// both player classes have a private GetFixAngle, called here by reflection; a
				// heading of 359.6 degrees about y has to come back as 0
				object heading = t.GetMethod ("GetFixAngle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (player, new object[] { new Vector3 (0f, 359.6f, 0f) });
				Assert.Equal (0f, ((Vector3)heading).y);
			}
		}

		[Fact]
		public void MachineMouseMazeTurnsAwayFromWallsInsteadOfWalkingIn ()
		{
			try {
				Play p = Maze (2);
				Transform mouse = GameObject.Find ("MachineMouseMaze Player").transform;
				BoxCollider[] walls = GameObject.Find ("MachineMouseMaze Grid").GetComponentsInChildren<BoxCollider> ();
				int turns = 0;
				// 400 steps of 0.1 s, or 40 s of play; after each step no collider whose name
				// starts with wall may contain the mouse
				for (int i = 0; i < 400; i++) {
					float y = mouse.eulerAngles.y;
					p.Run ("wait 0.1");
					if (mouse.eulerAngles.y != y) turns++;
					foreach (BoxCollider wall in walls) Assert.False (wall.name.StartsWith ("wall") && wall.bounds.Contains (mouse.position), wall.name);
				}
				// the mouse has to turn at least once, so the run proves it turns rather than
				// standing still
				Assert.True (turns > 0);
			} finally {
				FullScreen ();
			}
		}
	}
}
