// Stand-in for the games service (GooglePlayGames): sign-in succeeds as a local player;
// achievement progress and the best score of each leaderboard are kept and printed, and
// leaderboards answer from what was reported.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly SavedGameClient savedGames = new SavedGameClient();
        bool authenticated;

        public static PlayGamesPlatform Instance { get { return Activate(); } }

        public static PlayGamesPlatform Activate()
        {
            return instance ?? (instance = new PlayGamesPlatform());
        }

        /// <summary>Forgets everything reported and saved (for tests: a new run).</summary>
        public static void Clear() { instance = null; }

        public ISavedGameClient SavedGame { get { return savedGames; } }

        /// <summary>
        /// The id is fixed here, whereas the real platform gives the id of the player who signed
        /// in.
        /// </summary>
        public string LocalUserId { get { return "local-player"; } }

        /// <summary>
        /// Sign-in here always succeeds at once, with no sign-in step, and the callback runs before
        /// Authenticate returns; the real platform's sign-in can fail.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            savedGames.signedIn = true;
            Debug.Log("Signed in as " + LocalUserId);
            callback(true);
        }

        public bool IsAuthenticated() { return authenticated; }

        /// <summary>The progress reported for that achievement, in percent (0 if none).</summary>
        public double GetProgress(string achievementId)
        {
            double value;
            return progress.TryGetValue(achievementId, out value) ? value : 0;
        }

        public void ReportProgress(string achievementId, double progressPercent, Action<bool> callback)
        {
            if (!authenticated)
            {
                callback(false);
                return;
            }
            progress[achievementId] = Math.Max(GetProgress(achievementId), Math.Min(progressPercent, 100));
            Debug.Log("Achievement " + achievementId + ": " + progress[achievementId].ToString("0.#") + "%");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!authenticated)
            {
                callback(false);
                return;
            }
            long best;
            if (!scores.TryGetValue(board, out best) || score > best)
            {
                scores[board] = score;
            }
            Debug.Log("Leaderboard " + board + ": " + score);
            callback(true);
        }

        /// <summary>
        /// Only the local player's best reported score comes back here, whatever the start, row
        /// count, collection or time span; the real platform loads the service's leaderboard, with
        /// other players' scores.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            long best;
            bool valid = authenticated && scores.TryGetValue(leaderboardId, out best);
            LeaderboardScore mine = new LeaderboardScore(valid ? scores[leaderboardId] : 0, LocalUserId);
            callback(new LeaderboardScoreData(leaderboardId, valid, mine, valid ? new[] { mine } : new LeaderboardScore[0]));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        PlayerCentered = 2
    }

    public enum LeaderboardCollection
    {
        Public = 1
    }

    public enum LeaderboardTimeSpan
    {
        AllTime = 3
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public class LeaderboardScore
    {
        public LeaderboardScore(long value, string userID)
        {
            this.value = value;
            this.userID = userID;
        }

        public long value { get; private set; }
        public string userID { get; private set; }
        public string formattedValue { get { return value.ToString(); } }
    }

    public class LeaderboardScoreData
    {
        public LeaderboardScoreData(string title, bool valid, LeaderboardScore playerScore, LeaderboardScore[] scores)
        {
            Title = title;
            Valid = valid;
            PlayerScore = playerScore;
            Scores = scores;
        }

        public string Title { get; private set; }
        public bool Valid { get; private set; }
        public LeaderboardScore PlayerScore { get; private set; }
        public LeaderboardScore[] Scores { get; private set; }
    }
}
