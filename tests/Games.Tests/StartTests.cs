/*
 * Checks the splash screen's timing, the first menu's games, buttons, countdown and Escape, the
 * language choice, and the template games. Each scene starts as a new Play, and Host.ActiveScene
 * and Host.SceneLoads show what has been loaded. Passing play.Prefs to a later Play shares one
 * prefs file, which is how the chosen language carries into the next run.
 */
using UnityEngine;
using Xunit;

namespace Games.Tests
{
	public class StartTests
	{
		[Fact]
		public void SplashLoadsTheMenuAfterFiveSecondsOrOnATap ()
		{
			Play waited = new Play ("scene_main");
			Assert.Contains ("MiniArcadeThree Background", waited.Look ());
			waited.Run ("wait 4");
			// the splash is still up after 4 s, and by 5.5 s the menu has loaded
			Assert.Equal ("scene_main", Host.ActiveScene);
			waited.Run ("wait 1.5");
			Assert.Equal ("scene_gamemenu", Host.ActiveScene);

			// a tap on the splash loads the menu at once
			new Play ("scene_main").Run ("tap 10 10");
			Assert.Equal ("scene_gamemenu", Host.ActiveScene);
		}

		[Fact]
		public void MenuListsFourGamesOpensThemAndTheSecondMenuAndQuitsOnEscape ()
		{
			Play menu = new Play ("scene_gamemenu");
			string look = menu.Run ("wait 2").Look ();
			foreach (string game in new[] { "band of bandits", "turn 'n' jump", "hermit", "machine mouse maze" }) {
				Assert.Contains ("Text\": \"" + game + "\"", look);
			}
			// the Canvas text shows 2 after 2 s of waiting and 0 after 10 s
			Assert.Contains ("\"Canvas/Text\": \" 2\"", look);
			Assert.Contains ("\"GameMenu Button Next/Text\": \"→\"", look);
			menu.Run ("wait 8");
			Assert.Contains ("\"Canvas/Text\": \" 0\"", menu.Look ());

			menu.Run ("click \"GameMenu gameitem Hermit\"");
			Assert.Equal ("scene_hermit", Host.ActiveScene);
			// opening a game records the menu as the scene to return to
			Assert.Equal ("scene_gamemenu", GameMenu_MainCamera.MyBackScene);

			menu = new Play ("scene_gamemenu").Run ("click \"GameMenu Button Next\"");
			Assert.Equal ("scene_gamemenutwo", Host.ActiveScene);
			menu.Run ("click \"GameMenuTwo Button Back\"", "key Escape");
			Assert.Equal ("scene_gamemenu", Host.ActiveScene);
			// Escape on the first menu ends the session
			Assert.True (menu.Session.Ended);
		}

		[Fact]
		public void ChosenLanguageNamesTheGamesAndHoldsInTheNextRun ()
		{
			Play play = new Play ("scene_gamemenu");
			Assert.Contains ("\"hermit\"", play.Look ());
			// language choice 1 names the games in Chinese
			play.Run ("click \"GameMenu Button Next\"", "choose \"GameMenuTwo Language\" 1", "click \"GameMenuTwo Button Back\"");
			string look = play.Look ();
			foreach (string game in new[] { "寇幫", "轉身跳", "隱士", "機械老鼠迷宮" }) Assert.Contains ("\"" + game + "\"", look);

			// a new Play on the same prefs file shows the template game in the chosen language
			Play next = new Play ("scene_gametemplate", play.Prefs);
			Assert.Contains ("時間:0 得分:0", next.Look ());
			// choice 2, kept in the same way, gives Spanish in GoGoGo
			next = new Play ("scene_gamemenutwo", play.Prefs).Run ("choose \"GameMenuTwo Language\" 2");
			Assert.Contains ("Hora:0 Puntuación:0", new Play ("scene_gogogo", play.Prefs).Look ());
		}

		[Theory]
		[InlineData ("scene_gametemplate", "GameTemplate")]
		[InlineData ("scene_gogogo", "GoGoGo")]
		public void TemplateGameScoresTapsOnTheTargetUntilTheTimeRunsOut (string scene, string module)
		{
			// the Back button returns to MyBackScene, so it is set for a run that starts directly
			// on the game
			GameMenu_MainCamera.MyBackScene = "scene_gamemenu";
			Play play = new Play (scene);
			Assert.Contains ("Score:0\\nTap to Start.", play.Look ());
			// the first tap starts the game and scores nothing
			play.Run ("tap 784 432");
			Assert.Contains ("Score:0\\n\"", play.Look ());
			play.Run ("tap 784 432", "tap 100 100");
			Assert.Contains ("Score:10\\n\"", play.Look ());
			for (int i = 0; i < 11; i++) play.Run ("tap 784 432");
			Assert.Contains ("Score:100\\n\"", play.Look ());
			play.Run ("wait 10");
			Assert.Contains ("Time:10 Score:100\\nGame Ended. Tap Again.", play.Look ());

			int loads = Host.SceneLoads;
			play.Run ("tap 100 100");
			// a tap after the end reloads the scene once, and Next reloads the same scene again
			Assert.Equal (loads + 1, Host.SceneLoads);
			Assert.Contains ("Score:0\\nTap to Start.", play.Look ());
			play.Run ("click \"" + module + " Button Next\"");
			Assert.Equal (loads + 2, Host.SceneLoads);
			Assert.Equal (scene, Host.ActiveScene);
			play.Run ("click \"" + module + " Button Back\"");
			Assert.Equal ("scene_gamemenu", Host.ActiveScene);
		}

		[Fact]
		public void SmoothCriminalDancerIsTriggeredWhilePlaying ()
		{
			Play play = new Play ("scene_smoothcriminal");
			Animator dancer = GameObject.Find ("SmoothCriminal Dancer Dummy").GetComponent<Animator> ();
			Assert.False (dancer.GetBool ("aTrigger"));
			play.Run ("tap 10 10", "tap 784 432");
			// a scoring tap sets the Animator's aTrigger
			Assert.True (dancer.GetBool ("aTrigger"));
			Assert.Contains ("Score:10", play.Look ());
		}
	}
}
