// Stand-in for the sign-in service (GooglePlayGames): the user always signs in, and each leaderboard
// keeps the best score it receives. It prints one line a call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public ILocalUser localUser { get { return this; } }

        /// <summary>
        /// Makes the platform Social.Active; the one already active stays, with its leaderboards.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            var platform = Social.Active as PlayGamesPlatform ?? new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("sign-in: the user is signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            best[board] = Math.Max(score, best.TryGetValue(board, out var kept) ? kept : 0);
            Console.WriteLine("leaderboard " + board + ": received " + score + ", best " + best[board]);
            callback(true);
        }

        public void SignOut()
        {
            Console.WriteLine("sign-in: the user is signed out");
        }
    }
}
