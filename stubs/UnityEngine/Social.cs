// Stand-in for Unity's Social API, through which the Google Play Games plug-in signs the player in
// on a phone. No network: it keeps the sign-in, the best score of each leaderboard and the
// unlocked achievements in memory, and its screens print what they hold.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class LocalUser
	{
		/// <summary>
		/// A test may set it, so that the next sign-in is refused.
		/// </summary>
		public bool refuseSignIn;

		public bool authenticated { get; private set; }

		public void Authenticate (Action<bool> callback)
		{
			authenticated = !refuseSignIn;
			callback (authenticated);
		}
	}

	public static class Social
	{
		private static readonly Dictionary<string, long> bestScores = new Dictionary<string, long> ();
		private static readonly List<string> unlocked = new List<string> ();

		public static readonly LocalUser localUser = new LocalUser ();

		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			long best;
			if (localUser.authenticated && (!bestScores.TryGetValue (board, out best) || score > best)) {
				bestScores [board] = score;
			}
			callback (localUser.authenticated);
		}

		public static void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			if (localUser.authenticated && progress >= 100 && !unlocked.Contains (achievementID)) {
				unlocked.Add (achievementID);
			}
			callback (localUser.authenticated);
		}

		public static void ShowLeaderboardUI ()
		{
			Console.WriteLine ("Leaderboards: " + bestScores.Count);
			foreach (KeyValuePair<string, long> board in bestScores) {
				Console.WriteLine ("Leaderboard " + board.Key + ": " + board.Value);
			}
		}

		public static void ShowAchievementsUI ()
		{
			Console.WriteLine ("Achievements unlocked: " + unlocked.Count);
			foreach (string achievement in unlocked) {
				Console.WriteLine ("Achievement " + achievement);
			}
		}
	}
}
