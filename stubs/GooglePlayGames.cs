// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): sign-in succeeds for
// one local player; reported scores (the best per leaderboard) and completed achievements are kept
// in memory for the run. No server is asked.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();
        internal PlayGamesLocalUser user = new PlayGamesLocalUser();
        internal Dictionary<string, long> scores = new Dictionary<string, long>();
        HashSet<string> completed = new HashSet<string>();

        /// <summary>From now on, Social goes to this platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public bool IsAuthenticated()
        {
            return user.authenticated;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated && (!scores.ContainsKey(board) || scores[board] < score))
            {
                scores[board] = score;
            }
            callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated && progress >= 100)
            {
                completed.Add(achievementID);
            }
            callback(user.authenticated);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            List<IAchievement> achievements = new List<IAchievement>();
            foreach (string id in completed)
            {
                achievements.Add(new PlayGamesAchievement { id = id, completed = true });
            }
            callback(achievements.ToArray());
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards shown");
            foreach (KeyValuePair<string, long> score in scores)
            {
                Debug.Log("Leaderboard " + score.Key + ": " + score.Value);
            }
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new PlayGamesLeaderboard(this);
        }
    }

    public class PlayGamesAchievement : IAchievement
    {
        public string id { get; set; }
        public bool completed { get; set; }
    }
}

namespace GooglePlayGames.BasicApi
{
    internal class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        /// <summary>
        /// The ID is the same fixed string on every run, where Play Games gives the signed-in
        /// player's own ID.
        /// </summary>
        public string id { get { return "local-player"; } }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in here always succeeds at once and calls back true, whereas the real Play
            // Games sign-in can fail or be cancelled and then calls back false.
            authenticated = true;
            callback(true);
        }
    }

    internal class PlayGamesScore : IScore
    {
        public long value { get; set; }
    }

    internal class PlayGamesLeaderboard : ILeaderboard
    {
        PlayGamesPlatform platform;

        internal PlayGamesLeaderboard(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        public string id { get; set; }
        public TimeScope timeScope { get; set; }
        public IScore localUserScore { get; private set; }

        /// <summary>
        /// The filter is ignored in this stub, whereas Unity's ILeaderboard limits the loaded
        /// scores to the given users.
        /// </summary>
        public void SetUserFilter(string[] userIDs) { }

        public void LoadScores(Action<bool> callback)
        {
            platform.scores.TryGetValue(id, out long value);
            localUserScore = new PlayGamesScore { value = value };
            callback(platform.user.authenticated);
        }
    }
}
