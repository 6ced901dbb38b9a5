/*
 * Plays TripodSpinning, CoverMe, SabreLight, ShootShoot and NewsHunt by tapping or dragging at the
 * screen point of a found object through Play.At. Results are read from the Game Message line that
 * Message picks out of Look. Some tests bypass input: they call game methods or move objects by
 * hand, then let a short wait pass so the game reacts. The ShootShoot and NewsHunt tests wrap the
 * run in a Feed, so that what the web returns, or fails to return, is fixed.
 */
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class TapGamesTests
	{
		static string Message (Play play)
		{
			// returns the first line of Look that holds Game Message, or an empty string, so the
			// Contains checks fail instead of throwing
			foreach (string line in play.Look ().Split ('\n')) if (line.Contains ("Game Message")) return line;
			return "";
		}

		[Fact]
		public void TripodSpinningTurnsAndAPaddleTappedCatchesTheBallOfItsColour ()
		{
			UnityEngine.Random.InitState (1);
			Play play = new Play ("scene_tripodspinning").Run ("tap 640 360", "wait 0.2");
			GameObject baseObj = GameObject.Find ("TripodSpinning Base"), red = GameObject.Find ("TripodSpinning Target red");
			GameObject ball = GameObject.Find ("TripodSpinning Ball red");
			float angle = baseObj.transform.eulerAngles.z;
			play.Run ("wait 0.1");
			// DeltaAngle keeps the turn signed and within -180..180 across the 0/360 wrap, so its
			// sign gives the spin direction
			float turn = Mathf.DeltaAngle (angle, baseObj.transform.eulerAngles.z);

			play.Run ("tap " + Play.At (red.transform.position));

			// the tap turns the base the other way
			angle = baseObj.transform.eulerAngles.z;
			play.Run ("wait 0.1");
			// a negative product means the direction of turn has flipped
			Assert.True (turn * Mathf.DeltaAngle (angle, baseObj.transform.eulerAngles.z) < 0f);
			Assert.Contains ("Score:10\\n", Message (play));
			// the tapped paddle grows to scale 2
			Assert.Equal (Vector3.one * 2f, red.transform.localScale);
			play.Run ("wait 3");
			Assert.True (ball == null);
			// 3 s later the first red ball is gone and a new red ball is in its place
			Assert.NotNull (GameObject.Find ("TripodSpinning Ball red"));
		}

		[Fact]
		public void TripodSpinningScoresABallOnACaughtPaddleByColourNeverBelowZero ()
		{
			Play play = new Play ("scene_tripodspinning").Run ("wait 0.1");
			// the balls are stopped, so only the test moves them
			foreach (string c in new[] { "red", "green", "blue" }) GameObject.Find ("TripodSpinning Ball " + c).GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			TripodSpinning_Target paddle = GameObject.Find ("TripodSpinning Target red").GetComponent<TripodSpinning_Target> ();
			string[] scores = new string[5];
			int i = 0;
			// each ball rests on the paddle for one step and is moved back; SetCatch arms the
			// paddle for each ball but the last, so green leaves 0 without going below, each red
			// adds 10, a blue on the armed paddle takes 10, and the last blue changes nothing
			foreach (string c in new[] { "green", "red", "red", "blue", "blue" }) {
				if (i != 4) paddle.SetCatch ();
				Transform ball = GameObject.Find ("TripodSpinning Ball " + c).transform;
				Vector3 home = ball.position;
				ball.position = paddle.transform.position;
				play.Run ("wait 0.03");
				ball.position = home;
				play.Run ("wait 0.03");
				scores [i++] = Message (play);
			}

			Assert.Contains ("Score:0\\n", scores [0]);
			Assert.Contains ("Score:10\\n", scores [1]);
			Assert.Contains ("Score:20\\n", scores [2]);
			Assert.Contains ("Score:10\\n", scores [3]);
			Assert.Contains ("Score:10\\n", scores [4]);
		}

		[Fact]
		public void CoverMeScoresATappedTargetUntilTheWallsMeet ()
		{
			Play play = new Play ("scene_coverme").Run ("tap 640 360", "wait 0.2");
			GameObject target = GameObject.Find ("CoverMe Target(Clone)");
			Transform west = GameObject.Find ("CoverMe Cover west").transform;
			// the west cover widens as the walls close in
			float width = west.localScale.x;

			play.Run ("tap " + Play.At (target.transform.position));

			Assert.True (target == null);
			Assert.NotNull (GameObject.Find ("CoverMe Target(Clone)"));
			Assert.Contains ("Score:10\\n", Message (play));
			play.Run ("wait 6");
			Assert.True (west.localScale.x > width);
			// 6 s in, the walls have grown but the game goes on, and by 14 s it has ended
			Assert.DoesNotContain ("Game Ended", Message (play));
			play.Run ("wait 8");
			Assert.Contains ("Score:10\\nGame Ended. Tap Again.", Message (play));
		}

		[Fact]
		public void SabreLightSlashesTargetsWithABossEveryThirdAndReplays ()
		{
			// seed 7 fixes the targets and their Ids
			UnityEngine.Random.InitState (7);
			Play play = new Play ("scene_sabrelight").Run ("tap 640 360", "wait 0.3");
			string[] scores = new string[3];
			for (int i = 0; i < 3; i++) {
				GameObject target = GameObject.Find ("SabreLight Target(Clone)");
				Vector3 p = target.transform.position;
				// the Id sets the side the slash comes from: Id 1 starts 300 px to the left, any
				// other Id 300 px to the right, and every slash ends on the target
				float d = target.transform.Find ("Id").GetComponent<TextMesh> ().text == "1" ? -1f : 1f;
				play.Run ("down " + Play.At (p, d * 300f), "drag " + Play.At (p, d * 200f), "drag " + Play.At (p, d * 100f), "drag " + Play.At (p), "up " + Play.At (p));
				scores [i] = Message (play);
				// a slashed target drops at once and is gone 1 s later
				Assert.True (target.transform.position.y < p.y);
				play.Run ("wait 1");
				Assert.True (target == null);
			}

			Assert.Contains ("Score:10\\n", scores [0]);
			Assert.Contains ("Score:20\\n", scores [1]);
			// the scores rise 10, 10 and then 20, so the third target, the boss, is worth double
			Assert.Contains ("Score:40\\n", scores [2]);

			// a long slash keeps its trail while it moves, on one material at a time
			LineRenderer trail = GameObject.Find ("SabreLight Trail").GetComponent<LineRenderer> ();
			play.Run ("down 100 200", "drag 110 200");
			Material first = trail.material;
			// 38 drags along y 200; the trail still holds only 2 positions, and the material it
			// had at the start has been destroyed
			for (int x = 120; x < 500; x += 10) play.Run ("drag " + x + " 200");
			Assert.Equal (2, trail.positionCount);
			Assert.True (first == null);
			play.Run ("up 500 200");
			// after 7 s the game has ended, and a tap resets it
			play.Run ("wait 7");
			Assert.Contains ("Game Ended. Tap Again.", Message (play));
			play.Run ("tap 640 360");
			Assert.Contains ("Time:0 Score:0\\nTap Background to Start.", Message (play));
		}

		[Fact]
		public void ShootShootShowsTheListsImagesAndScoresTheirPoints ()
		{
			Play play = new Play ("scene_shootshoot").Run ("tap 640 360", "wait 0.1");
			GameObject target = GameObject.Find ("ShootShoot Target(Clone)");
			string id = target.transform.Find ("Id").GetComponent<TextMesh> ().text;
			// pixel 50,50 of the target's texture: Id 0 is expected red and worth 30, any other Id
			// blue and worth 50
			Color pixel = target.GetComponent<SpriteRenderer> ().sprite.texture.GetPixel (50, 50);
			float scale = target.transform.localScale.x;
			play.Run ("wait 0.1");
			// targets shrink while they wait to be tapped
			Assert.True (target.transform.localScale.x < scale);

			play.Run ("tap " + Play.At (target.transform.position));

			Assert.True (target == null);
			Assert.Contains (id == "0" ? "Score:30\\n" : "Score:50\\n", Message (play));
			Assert.True (id == "0" ? pixel.r > 0.8f && pixel.b < 0.2f : pixel.b > 0.8f && pixel.r < 0.2f);
			play.Run ("wait 10");
			Assert.Contains ("Time:10/10", Message (play));
			Assert.Contains ("Game Ended", Message (play));
		}

		[Fact]
		public void ShootShootPlaysWithColouredTargetsWithoutAFeed ()
		{
			using (new Feed ()) {
				Play play = new Play ("scene_shootshoot").Run ("tap 640 360", "wait 0.1");
				GameObject target = GameObject.Find ("ShootShoot Target(Clone)");
				// with an empty feed the target's texture is 100 pixels wide, and a hit scores 10
				Assert.Equal (100, target.GetComponent<SpriteRenderer> ().sprite.texture.width);
				play.Run ("tap " + Play.At (target.transform.position));
				Assert.Contains ("Score:10\\n", Message (play));
			}
		}

		[Fact]
		public void NewsHuntFillsTheWordFromTappedLettersAndShowsTheHeadline ()
		{
			UnityEngine.Random.InitState (3);
			using (Feed feed = new Feed ()) {
				// the feed's first entry title, Go, is the word to find
				feed.Set ("newsfeed.example/news", "{\"responseData\":{\"feed\":{\"entries\":[{\"title\":\"Go\"}]}}}");
				Play play = new Play ("scene_newshunt").Run ("wait 0.1");
				Assert.Contains ("Attempts:--\\nTap Background", Message (play));
				// a landscape background: the letters fall inside it
				SpriteRenderer background = GameObject.Find ("NewsHunt Background").GetComponent<SpriteRenderer> ();
				// a 300 by 100 sprite makes the background wide; each letter then has to lie
				// within 40% of its size from the centre on both axes
				background.sprite = Sprite.Create (new Texture2D (300, 100), new Rect (0, 0, 300, 100), Vector2.one * 0.5f);
				play.Run ("tap 640 360");
				// at most 12 rounds, each one tapping the letter on screen and waiting 1 s
				for (int i = 0; i < 12 && !Message (play).Contains ("Ended"); i++) {
					GameObject target = GameObject.Find ("NewsHunt Target(Clone)");
					Assert.InRange (target.transform.position.x, background.bounds.size.x * -0.4f, background.bounds.size.x * 0.4f);
					Assert.InRange (target.transform.position.y, background.bounds.size.y * -0.4f, background.bounds.size.y * 0.4f);
					play.Run ("tap " + Play.At (target.transform.position), "wait 1");
				}
				Assert.Contains ("Attempts:Go\\nGame Ended. Tap Again.\\nGo...", Message (play));
			}
		}

		[Fact]
		public void NewsHuntFillsOneSlotALetterInOrderAndOnlyWhereTheLetterIs ()
		{
			// no empty piece between ", " is ever the word
			UnityEngine.Random.InitState (1);
			using (Feed feed = new Feed ()) {
				// the title is Boo, Boo, whose first piece Boo is the word
				feed.Set ("newsfeed.example/news", "{\"responseData\":{\"feed\":{\"entries\":[{\"title\":\"Boo, Boo\"}]}}}");
				Play play = new Play ("scene_newshunt").Run ("wait 0.1", "tap 640 360");
				NewsHunt_MainCamera game = Play.Find<NewsHunt_MainCamera> ();
				string[] seen = new string[4];
				int i = 0;
				// each o fills one open slot: the first fills the middle, x matches nothing, the
				// second o fills the last slot, and B completes Boo, which ends the game
				foreach (string letter in new[] { "o", "x", "o", "B" }) {
					game.SetAttempt (letter);
					// 0.07 s lets the attempt show in the message
					play.Run ("wait 0.07");
					seen [i++] = Message (play);
				}

				Assert.Contains ("Attempts:-o-\\n", seen [0]);
				Assert.Contains ("Attempts:-o-\\n", seen [1]);
				Assert.Contains ("Attempts:-oo\\n", seen [2]);
				Assert.Contains ("Attempts:Boo\\nGame Ended. Tap Again.\\nBoo, Boo...", seen [3]);
			}
		}

		[Fact]
		public void NewsHuntPlaysOutItsTimeWithoutAFeed ()
		{
			using (new Feed ()) {
				// nothing is set in the Feed, so the fetch fails; the game still runs its 10 s and
				// ends with no word
				Play play = new Play ("scene_newshunt").Run ("wait 0.1", "tap 640 360");
				Assert.DoesNotContain ("Game Ended", Message (play));
				play.Run ("wait 10");
				Assert.Contains ("Attempts:\\nGame Ended. Tap Again.\\n\"", Message (play));
			}
		}
	}
}
