// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms).
// Until a platform is activated, the local user is not signed in and nothing is reported.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { AllTime }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }

    public interface IScore
    {
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowLeaderboardUI();
    }

    /// <summary>The platform before any other is activated: its user never signs in.</summary>
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return false; } }
        public string id { get { return "0"; } }
        /// <summary>
        /// Sign-in always fails here and the callback runs at once, and scores, progress and
        /// achievements are never kept; Unity's own Local platform signs in a placeholder user and
        /// answers true.
        /// </summary>
        public void Authenticate(Action<bool> callback) { callback(false); }
        public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
        public void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }
        public void ShowLeaderboardUI() { }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active = new Local();

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}
