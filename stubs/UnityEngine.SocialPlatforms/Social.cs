// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the active platform
// is Google Play Games' stand-in (GooglePlayGames.PlayGamesPlatform, see ThirdParty/GooglePlayGames.cs),
// which signs in a local player and logs achievements and scores.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform active;
        /// <summary>The platform in use: Google Play Games' stand-in unless another is set.</summary>
        public static ISocialPlatform Active
        {
            get => active ??= GooglePlayGames.PlayGamesPlatform.Instance;
            set => active = value;
        }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
