using System;
using System.IO;

namespace Arcade
{
	public static class Program
	{
		// dotnet run --project Arcade -- [scene]; then one command a line (see Session.Run)
		public static int Main (string[] args)
		{
			Console.OutputEncoding = System.Text.Encoding.UTF8;
			string home = Environment.GetFolderPath (Environment.SpecialFolder.UserProfile);
			Session session = new Session (Path.Combine (home, ".arcade-playerprefs"), Console.WriteLine);
			session.Start (args.Length > 0 ? args [0] : "scene_main");
			string line;
			while (!session.Ended && (line = Console.ReadLine ()) != null) {
				session.Run (line);
			}
			return 0;
		}
	}
}
