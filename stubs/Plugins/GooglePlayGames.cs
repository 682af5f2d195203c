// Stand-in for Google Play Games (GooglePlayGames), a sign-in service: Activate makes it Social's
// platform; a local player signs in (unless SignInAvailable is off, as on a device without the
// service); reported scores are kept on a local board that the leaderboard UI prints.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static bool SignInAvailable = true;
        public static string PlayerName;
        public static readonly Dictionary<string, long> board = new Dictionary<string, long>();

        static PlayGamesPlatform()
        {
            PlayerName = Environment.GetEnvironmentVariable("USER") ?? "Player";
            PlayerLoop.Cleared += () =>
            {
                board.Clear();
                SignInAvailable = true;
                PlayerName = Environment.GetEnvironmentVariable("USER") ?? "Player";
                Social.Active = null;
            };
        }

        public static PlayGamesPlatform Activate()
        {
            if (!(Social.Active is PlayGamesPlatform)) Social.Active = new PlayGamesPlatform();
            return (PlayGamesPlatform)Social.Active;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }
        public string userName { get; private set; } = "";

        public void Authenticate(Action<bool> callback)
        {
            authenticated = SignInAvailable;
            userName = authenticated ? PlayerName : "";
            callback(authenticated);
        }

        public void ReportScore(long score, string boardId, Action<bool> callback)
        {
            bool ok = authenticated;
            if (ok && (!board.TryGetValue(boardId, out long best) || score > best)) board[boardId] = score;
            callback(ok);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[leaderboard] " + string.Join(", ", board.Select(p => p.Key + ": " + userName + " " + p.Value)));
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[achievements] none for " + userName);
        }
    }
}
