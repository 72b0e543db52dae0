// Stand-in for Google Play Games sign-in and leaderboards: the device's player signs in without a
// network, silently once they have let the game sign in, else through the login dialog (a printed
// line), and the best score of each leaderboard is kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames
{
	public class LocalUser
	{
		public bool authenticated;
	}

	public class PlayGamesPlatform
	{
		/// <summary>The player signed in on this device.</summary>
		const string devicePlayer = "player";
		/// <summary>Whether that player has let this game sign in, which a silent sign-in needs.</summary>
		public static bool consented = true;
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public static bool DebugLogEnabled;

		public static PlayGamesPlatform Instance { get; private set; }

		public readonly LocalUser localUser = new LocalUser();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance = new PlayGamesPlatform();
		}

		public static void Activate()
		{
		}

		public void Authenticate(Action<bool> callback, bool silent)
		{
			if (!silent)
			{
				Console.WriteLine("sign-in dialog: " + devicePlayer + " signs in");
				consented = true;
			}
			localUser.authenticated = consented;
			callback(localUser.authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!scores.TryGetValue(board, out long best) || score > best)
				scores[board] = score;
			callback(true);
		}

		public void ShowLeaderboardUI(string board) =>
			Console.WriteLine("leaderboard " + board + ": " + (scores.TryGetValue(board, out long best) ? devicePlayer + " " + best : "no scores"));
	}
}
