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

		[Fact]
		public void SimpleJsonLazyCreatorAddsOnlyWhenAssigned ()
		{
			JSONClass node = JSON.Parse ("{}") as JSONClass;

			Assert.True (node ["missing"] == null);
			Assert.Equal ("", node ["missing"].Value);
			Assert.Equal ("{}", node.ToString ());
			node ["a"] ["b"].Value = "c";
			node ["n"].AsInt = 3;
			Assert.Equal ("c", node ["a"] ["b"].Value);
			Assert.Equal (3, node ["n"].AsInt);
			Assert.Equal (2, node.Count);
		}

		[Fact]
		public void SimpleJsonAddWithKeyOverwritesOnObjectsAndAppendsOnArrays ()
		{
			JSONClass node = new JSONClass ();
			node.Add ("k", new JSONData ("one"));
			node.Add ("k", new JSONData ("two"));
			JSONArray array = JSON.Parse ("[]") as JSONArray;
			array.Add ("k", new JSONData (1));
			array.Add ("k", new JSONData (2));
			node.Remove ("absent");

			Assert.Equal (1, node.Count);
			Assert.Equal ("two", (string)node ["k"]);
			Assert.Equal (2, array.Count);
			Assert.Equal (2, array [1].AsInt);
		}

		[Fact]
		public void SimpleJsonReadsUnquotedTextAsMachineMouseMazeWritesIt ()
		{
			JSONNode node = JSON.Parse ("{x:0.05,z:-0.15}");

			Assert.Equal (0.05f, node ["x"].AsFloat, 4);
			Assert.Equal (-0.15f, node ["z"].AsFloat, 4);
			Assert.Equal (-0.15f, JSON.Parse (node.ToString ()) ["z"].AsFloat, 4);
		}
	}
}
