/*
 * Checks that GameMenu_MainCamera's game list holds twenty entries, from TripodSpinning to the
 * MachineMouseMaze scene, and that every scene name is "scene_" plus the lowercased game name.
 */
using SimpleJSON;
using Xunit;

namespace Games.Tests
{
	public class BuildTests
	{
		[Fact]
		public void GameListNamesTwentyGamesWithTheirScenes ()
		{
			JSONArray list = GameMenu_MainCamera.GetGameList ();

			Assert.Equal (20, list.Count);
			Assert.Equal ("TripodSpinning", list [0] ["gameitem"] ["gameitemname"].Value);
			Assert.Equal ("scene_tripodspinning", list [0] ["gameitem"] ["gamescenename"].Value);
			Assert.Equal ("scene_machinemousemaze", list [19] ["gameitem"] ["gamescenename"].Value);
			for (int i = 0; i < list.Count; i++) {
				Assert.Equal ("scene_" + list [i] ["gameitem"] ["gameitemname"].Value.ToLowerInvariant (), list [i] ["gameitem"] ["gamescenename"].Value);
			}
		}
	}
}
