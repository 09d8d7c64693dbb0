// Stand-in for the engine's social API (UnityEngine.Social): a local user who signs in at once;
// reported scores are kept per leaderboard id, and showing the leaderboards prints them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("[Social] local user signed in");
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        private static readonly LocalUser _localUser = new LocalUser();
        private static readonly Dictionary<string, List<long>> _scores = new Dictionary<string, List<long>>();

        public static ILocalUser localUser
        {
            get { return _localUser; }
        }

        // Test/host read accessor: the scores reported to a leaderboard, in the order reported.
        public static IList<long> Scores(string leaderboardId)
        {
            List<long> list;
            return _scores.TryGetValue(leaderboardId, out list) ? list.ToArray() : new long[0];
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool stored = _localUser.authenticated;
            if (stored)
            {
                List<long> list;
                if (!_scores.TryGetValue(board, out list))
                {
                    list = new List<long>();
                    _scores[board] = list;
                }
                list.Add(score);
            }
            Console.WriteLine("[Social] report score " + score + " to " + board + " -> " + stored);
            if (callback != null)
            {
                callback(stored);
            }
        }

        public static void ShowLeaderboardUI()
        {
            // Unlike the engine, which opens the platform's leaderboard view, this only prints
            // every board's stored scores, highest first, on one console line.
            string boards = string.Join("; ", _scores.Select(p => p.Key + ": "
                + string.Join(", ", p.Value.OrderByDescending(s => s))));
            Console.WriteLine("[Social] leaderboard " + (boards.Length > 0 ? boards : "(no scores)"));
        }
    }
}
