/*
 * Plays the joypad games by typing Play commands (tap, down, up, wait) and reading the results
 * both from scene objects found by name and from the text that Look prints. Each button constant
 * is a screen point typed after down or up, so a button is pressed the way a pointer presses it.
 * Where timing matters, the tests step single frames with play.Session.Frames until a condition
 * holds or a frame limit runs out. Seeding Unity's Random fixes the spawned layout, so clone names
 * and positions repeat between runs.
 */
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class JoypadGamesTests
	{
		// where `look` shows the joypad's buttons
		const string A = "1144 108", B = "1036 108", Left = "100 108", Right = "316 108";

		[Fact]
		public void WordNameJumpsAndShootsTheSpinningTargetForTenPointsUntilTheTimeIsUp ()
		{
			UnityEngine.Random.InitState (1);
			Play play = new Play ("scene_wordname").Run ("tap 640 360", "wait 0.2");
			Transform target = GameObject.Find ("WordName Layer Targets/WordName Target(Clone)").transform;
			Transform player = GameObject.Find ("WordName Player").transform;
			float turn = target.eulerAngles.z;
			// with seed 1 the first target spawns at x -5, checked to three decimal places
			Assert.Equal (-5f, target.position.x, 3);

			play.Run ("down " + Left, "up " + Left);
			// Left flips the sprite, so the player faces toward the target at negative x
			Assert.True (player.GetComponent<SpriteRenderer> ().flipX);
			play.Run ("down " + B, "up " + B);
			// steps at most 30 frames, one at a time, until the player has risen to within 0.8
			// below the target, so that A fires at jump height
			for (int i = 0; i < 30 && player.position.y < target.position.y - 0.8f; i++) play.Session.Frames (1);
			play.Run ("down " + A, "up " + A);
			// the target's z angle differs from the one read at the start, so it is spinning
			Assert.NotEqual (turn, target.eulerAngles.z);
			// Unity's overloaded == makes a destroyed Transform compare equal to null, so this
			// loop ends once the hit target is gone
			for (int i = 0; i < 30 && target != null; i++) play.Session.Frames (1);

			Assert.True (target == null);
			// Look prints strings escaped, so a newline in the message shows as a backslash
			// followed by n
			Assert.Contains ("Score:10\\n", play.Look ());
			// ten seconds runs past the game's clock, and the end message appears
			play.Run ("wait 10");
			Assert.Contains ("\\nGame Ended. Tap Again.", play.Look ());
			// a tap after the end resets the score to 0 and shows the start prompt again
			play.Run ("tap 640 360");
			Assert.Contains ("Score:0\\nTap to Start.", play.Look ());
		}

		[Fact]
		public void HanamichiWalksAndThrowsAtTheComputerWhoThrowsBackThenEndsOnTheSplashAndEndingTheme ()
		{
			UnityEngine.Random.InitState (1);
			Play play = new Play ("scene_hanamichiversussakuragi").Run ("wait 0.1");
			AudioSource music = GameObject.Find ("HanamichiVersusSakuragi Main Camera").GetComponent<AudioSource> ();
			// the opening theme plays before the game starts and stops on the starting tap
			Assert.True (music.isPlaying);
			Assert.Equal ("sakuragihanamichi_openingtheme", music.clip.name);
			play.Run ("tap 640 360");
			Assert.False (music.isPlaying);
			Transform a = GameObject.Find ("HanamichiVersusSakuragi Player playertype_a").transform;
			Transform b = GameObject.Find ("HanamichiVersusSakuragi Player playertype_b").transform;
			// player a stands left of b, and their x scales have opposite signs, so the two face
			// each other
			Assert.True (a.position.x < b.position.x && a.localScale.x > 0 && b.localScale.x < 0);

			float x = a.position.x;
			// holding Right for 0.3 s walks player a to the right
			play.Run ("down " + Right, "wait 0.3", "up " + Right);
			Assert.True (a.position.x > x);
			GameObject back = GameObject.Find ("HanamichiVersusSakuragi Projectile playertype_b");
			// the computer's projectile already exists as its own object before the player throws
			Assert.NotNull (back);
			// the throw leaves the hand at half the shoot clip, flies and hits the computer
			play.Run ("down " + A, "up " + A, "wait 0.3");
			Transform ball = a.Find ("HanamichiVersusSakuragi Projectile playertype_a");
			// 0.3 s after A, the ball is still a child of player a and is held 0.5 to its right
			Assert.Equal (a.position.x + 0.5f, ball.position.x, 3);
			play.Run ("wait 0.3");
			// after another 0.3 s the ball has left the hand and has no parent
			Assert.Null (ball.parent);
			Assert.Contains ("Score:10\\n", play.Run ("wait 0.5").Look ());

			// the computer's ball is thrown, it takes another, and the hit takes 10 off
			GUIText message = GameObject.Find ("HanamichiVersusSakuragi Game Message").GetComponent<GUIText> ();
			// reads the GUIText directly, where a carriage return follows the score, and steps at
			// most 90 frames until the computer's hit has brought the score back to 0
			for (int i = 0; i < 90 && !message.text.Contains ("Score:0\r"); i++) play.Session.Frames (1);
			Assert.Contains ("Score:0\r", message.text);
			GameObject again = GameObject.Find ("HanamichiVersusSakuragi Projectile playertype_b");
			// the computer's projectile found now is a new object, not the one seen earlier, and
			// it flies free of any parent
			Assert.True (again != back && again.transform.parent == null);
			play.Run ("down " + A, "up " + A, "wait 1");
			Assert.Contains ("Score:10\\n", play.Look ());

			play.Run ("wait 10");
			// by the end of the round the player's first ball has been destroyed
			Assert.True (ball == null);
			Assert.Contains ("\\nGame Ended. Tap Again.", play.Look ());
			// the end of the game swaps the background to the splash sprite and starts the ending
			// theme
			Assert.Equal ("sakuragihanamichi_splash", GameObject.Find ("HanamichiVersusSakuragi Background").GetComponent<SpriteRenderer> ().sprite.name);
			Assert.True (music.isPlaying);
			Assert.Equal ("sakuragihanamichi_endingtheme", music.clip.name);
			play.Run ("tap 640 360");
			Assert.Contains ("Score:0\\nTap to Start.", play.Look ());
		}

		/// <summary>
		/// Calls the projectile's trigger handler directly with each player's collider, which
		/// bypasses the physics engine: a ball hitting its own thrower a changes nothing, a hit on
		/// b scores 10, and once MyParent is b a hit on a takes the 10 back off.
		/// </summary>
		[Fact]
		public void HanamichiHitScoresForTheThrowersSideOnlyOnTheOtherPlayer ()
		{
			Play play = new Play ("scene_hanamichiversussakuragi").Run ("tap 640 360");
			play.Run ("down " + A, "up " + A);
			GameObject a = GameObject.Find ("HanamichiVersusSakuragi Player playertype_a");
			GameObject b = GameObject.Find ("HanamichiVersusSakuragi Player playertype_b");
			HanamichiVersusSakuragi_Projectile ball = GameObject.Find ("HanamichiVersusSakuragi Projectile playertype_a").GetComponent<HanamichiVersusSakuragi_Projectile> ();

			ball.SendMessage ("OnTriggerEnter2D", a.GetComponent<Collider2D> ());
			Assert.Contains ("Score:0\\n", play.Run ("wait 0.1").Look ());
			ball.SendMessage ("OnTriggerEnter2D", b.GetComponent<Collider2D> ());
			Assert.Contains ("Score:10\\n", play.Run ("wait 0.1").Look ());
			ball.MyParent = b;
			ball.SendMessage ("OnTriggerEnter2D", a.GetComponent<Collider2D> ());
			Assert.Contains ("Score:0\\n", play.Run ("wait 0.1").Look ());
		}

		/// <summary>
		/// Holding the Left button's screen point puts exactly "Left" in GetButtonsStates, and
		/// releasing it empties the list; Assert.Single also requires the scene to hold exactly one
		/// Joypad_Controller.
		/// </summary>
		[Fact]
		public void JoypadListsTheButtonPressedUnderThePointerUntilReleased ()
		{
			Play play = new Play ("scene_wordname").Run ("wait 0.1");
			Joypad_Controller pad = Assert.Single (UnityEngine.Object.FindObjectsOfType<Joypad_Controller> ());

			play.Run ("down " + Left);
			Assert.Equal (new object[] { "Left" }, pad.GetButtonsStates ().ToArray ());
			play.Run ("up " + Left);
			Assert.Empty (pad.GetButtonsStates ());
		}
	}
}
