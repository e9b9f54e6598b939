// Stand-in for Google Play Games for Unity (GooglePlayGames, GooglePlayGames.BasicApi): no network.
// The sign-in takes the player that GPG_PLAYER names and fails with none; each board keeps its
// players' best scores, shown to a signed-in player only.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public string player;
            public bool authenticated { get { return player != null; } }
            public void Authenticate(Action<bool> callback)
            {
                // The player comes from GPG_PLAYER at each call, with no UI; an empty value signs
                // the user out and fails.
                string name = Environment.GetEnvironmentVariable("GPG_PLAYER");
                player = string.IsNullOrEmpty(name) ? null : name;
                callback(authenticated);
            }
        }

        /// <summary>
        /// Scores live only in this static, in-process map shared by every instance; none are
        /// loaded from or sent to a server.
        /// </summary>
        static Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        LocalUser user = new LocalUser();

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public ILocalUser localUser { get { return user; } }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                if (!boards.ContainsKey(board))
                {
                    boards[board] = new Dictionary<string, long>();
                }
                boards[board].TryGetValue(user.player, out long best);
                boards[board][user.player] = Math.Max(best, score);
            }
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI()
        {
            if (!SignedIn())
            {
                return;
            }
            foreach (string board in boards.Keys)
            {
                ShowLeaderboardUI(board);
            }
        }

        public void ShowLeaderboardUI(string board)
        {
            if (!SignedIn())
            {
                return;
            }
            boards.TryGetValue(board, out Dictionary<string, long> scores);
            Debug.Log("Leaderboard " + board + ": " + string.Join(", ", (scores ?? new Dictionary<string, long>())
                .OrderByDescending(s => s.Value).Select(s => s.Key + " " + s.Value)));
        }

        bool SignedIn()
        {
            if (!user.authenticated)
            {
                Debug.Log("Leaderboard: no player is signed in");
            }
            return user.authenticated;
        }

        public void SignOut() { user.player = null; }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}
