// Stand-in for Unity's Social API (sign-in and leaderboards): plain replacement written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; set; }
    }

    public interface ISocialPlatform
    {
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly SortedDictionary<string, long> _best = new SortedDictionary<string, long>();
        private static readonly LocalUser _localUser = new LocalUser();
        private static readonly Platform _platform = new Platform();

        public static ILocalUser localUser
        {
            get { return _localUser; }
        }

        public static ISocialPlatform Active
        {
            get { return _platform; }
        }

        /// <summary>Keeps the best score per board.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            // Only each board's best score is kept, in memory, whereas Unity's Social API sends
            // the score to the platform's leaderboard.
            if (!_best.TryGetValue(board, out best) || score > best)
            {
                _best[board] = score;
            }
            Console.WriteLine("[social] score " + score + " reported to " + board);
            if (callback != null)
            {
                callback(true);
            }
        }

        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            long best;
            // Loading yields at most that one kept score, not the platform's board.
            IScore[] scores = _best.TryGetValue(board, out best) ? new IScore[] { new Score { value = best } } : new IScore[0];
            Console.WriteLine("[social] scores loaded from " + board + ": " + scores.Length);
            if (callback != null)
            {
                callback(scores);
            }
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                // Sign-in always succeeds at once here.
                authenticated = true;
                Console.WriteLine("[social] signed in");
                callback(true);
            }
        }

        private class Score : IScore
        {
            public long value { get; set; }
        }

        private class Platform : ISocialPlatform
        {
            public void ShowLeaderboardUI()
            {
                Console.WriteLine("[social] leaderboards shown");
                foreach (KeyValuePair<string, long> board in _best)
                {
                    Console.WriteLine("[social] " + board.Key + ": " + board.Value);
                }
            }
        }
    }
}
