// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi, ...BasicApi.SavedGame):
// signing in gives a local player (id from GPGS_PLAYER_ID, default "local_player"; name from
// GPGS_PLAYER_NAME, default "Local Player"), authenticated at once; achievements, scores and the
// achievement/leaderboard screens are logged; saved games are files under
// <UNITY_DATA_DIR>/savedgames/<player id>/ (<name>.bin the data, <name>.json its description and play time),
// so a save then a load gives back the same bytes. The select-save screen picks LocalSavedGameClient.pick.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration);
        /// <summary>
        /// DebugLogEnabled is stored but never read in this stub; in the plugin it turns on the
        /// plugin's debug logging.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        public PlayGamesClientConfiguration configuration { get; }
        readonly LocalUser user;
        public ILocalUser localUser => user;
        /// <summary>
        /// This client works whether or not the configuration enabled saved games, whereas the
        /// plugin needs EnableSavedGames before saved games can be used.
        /// </summary>
        public ISavedGameClient SavedGame { get; }

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            this.configuration = configuration;
            user = new LocalUser(this);
            SavedGame = new LocalSavedGameClient(this);
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => instance = new PlayGamesPlatform(configuration);

        /// <summary>Makes Google Play Games the active social platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        static void Log(string line) => Debug.Log("PlayGamesPlatform " + line);

        /// <summary>
        /// In this stub, sign-in always succeeds at once with no sign-in screen. The plugin can
        /// fail or be cancelled and then passes false.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            user.SignIn();
            Log("signed in: " + user.id + " (" + user.userName + ")");
            callback?.Invoke(true);
        }
        public void SignOut() { user.authenticated = false; Log("signed out"); }
        public bool IsAuthenticated() => user.authenticated;
        public string GetUserId() => user.authenticated ? user.id : "0";
        public string GetUserDisplayName() => user.authenticated ? user.userName : "";

        /// <summary>
        /// Nothing is sent here. The callback gets true whenever a player is signed in, whereas the
        /// plugin reports whether the server accepted the update.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Log("achievement " + achievementID + " progress " + progress + (user.authenticated ? "" : ": not signed in"));
            callback?.Invoke(user.authenticated);
        }
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Log("leaderboard " + board + " score " + score + (user.authenticated ? "" : ": not signed in"));
            callback?.Invoke(user.authenticated);
        }
        /// <summary>
        /// This stub only logs both screens, while the plugin opens them over the game.
        /// </summary>
        public void ShowAchievementsUI() => Log("shows the achievements");
        public void ShowLeaderboardUI() => Log("shows the leaderboards");

        class LocalUser : ILocalUser
        {
            readonly PlayGamesPlatform platform;
            public LocalUser(PlayGamesPlatform platform) { this.platform = platform; }
            public string id { get; private set; } = "0";
            public string userName { get; private set; } = "";
            public bool authenticated { get; internal set; }
            public void Authenticate(Action<bool> callback) => platform.Authenticate(callback);
            internal void SignIn()
            {
                var env_id = Environment.GetEnvironmentVariable("GPGS_PLAYER_ID");
                var env_name = Environment.GetEnvironmentVariable("GPGS_PLAYER_NAME");
                id = string.IsNullOrEmpty(env_id) ? "local_player" : env_id;
                userName = string.IsNullOrEmpty(env_name) ? "Local Player" : env_name;
                authenticated = true;
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool saved_games;
            public Builder EnableSavedGames() { saved_games = true; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { EnableSavedGames = saved_games };
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, InternalError = -1, TimeoutError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged, UseManual, UseLastKnownGood, UseMostRecentlySaved }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        string Description { get; }
        string CoverImageURL { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public class Builder
        {
            string description;
            TimeSpan? played;
            public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
            public Builder WithUpdatedPlayedTime(TimeSpan played) { this.played = played; return this; }
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPlayedTime = played };
        }
    }

    public interface ISavedGameClient
    {
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }

    /// <summary>Saved games as files of the signed-in player.</summary>
    public class LocalSavedGameClient : ISavedGameClient
    {
        /// <summary>What the player picks in the next select-save screen (then back to null): null = the newest save,
        /// or a new save when there is none; "" = a new save (no file name yet); a file name = that save.</summary>
        public static string pick;

        readonly PlayGamesPlatform platform;
        internal LocalSavedGameClient(PlayGamesPlatform platform) { this.platform = platform; }

        class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; } = "";
            public string Description { get; set; } = "";
            public string CoverImageURL => "";
            public TimeSpan TotalTimePlayed { get; set; }
            public DateTime LastModifiedTimestamp { get; set; }
        }

        string Folder => Path.Combine(PlayerPrefs.Folder, "savedgames", Uri.EscapeDataString(platform.localUser.id));
        string DataFile(string name) => Path.Combine(Folder, Uri.EscapeDataString(name) + ".bin");
        string InfoFile(string name) => Path.Combine(Folder, Uri.EscapeDataString(name) + ".json");

        Metadata Read(string name)
        {
            var meta = File.Exists(InfoFile(name)) ? JsonSerializer.Deserialize<Metadata>(File.ReadAllText(InfoFile(name))) : new Metadata();
            meta.Filename = name;
            return meta;
        }

        IEnumerable<Metadata> All() => Directory.Exists(Folder)
            ? Directory.GetFiles(Folder, "*.json").Select(f => Read(Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(f))))
            : Enumerable.Empty<Metadata>();

        /// <summary>
        /// No screen appears here: the static pick decides, and maxDisplayedSavedGames and both
        /// create/delete flags are ignored. UserClosedUI never comes from this method. With pick
        /// null and no saves yet, the chosen metadata has Filename "", and opening that name then
        /// returns BadInputError.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (!platform.IsAuthenticated()) { callback(SelectUIStatus.AuthenticationError, null); return; }
            string choice = pick;
            pick = null;
            var chosen = choice == null ? All().OrderByDescending(m => m.LastModifiedTimestamp).FirstOrDefault() ?? new Metadata()
                : choice == "" ? new Metadata() : Read(choice);
            Debug.Log("PlayGamesPlatform saved games \"" + uiTitle + "\": picked " + (chosen.Filename == "" ? "a new save" : chosen.Filename));
            callback(SelectUIStatus.SavedGameSelected, chosen);
        }

        /// <summary>
        /// source and resolutionStrategy are ignored, because only one local copy exists and no
        /// conflict can arise. A name that has no file yet opens as an empty save.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!platform.IsAuthenticated()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (string.IsNullOrEmpty(filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            var meta = Read(filename);
            meta.IsOpen = true;
            callback(SavedGameRequestStatus.Success, meta);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!platform.IsAuthenticated()) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (metadata == null || !metadata.IsOpen) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            var meta = new Metadata
            {
                Filename = metadata.Filename,
                Description = updateForMetadata.UpdatedDescription ?? metadata.Description,
                TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed,
                LastModifiedTimestamp = DateTime.UtcNow,
            };
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(DataFile(meta.Filename), updatedBinaryData ?? Array.Empty<byte>());
            File.WriteAllText(InfoFile(meta.Filename), JsonSerializer.Serialize(meta));
            Debug.Log("PlayGamesPlatform saved game " + meta.Filename + ": " + (updatedBinaryData?.Length ?? 0) + " bytes");
            callback(SavedGameRequestStatus.Success, meta);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!platform.IsAuthenticated()) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (metadata == null || !metadata.IsOpen) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
            var file = DataFile(metadata.Filename);
            completedCallback(SavedGameRequestStatus.Success, File.Exists(file) ? File.ReadAllBytes(file) : Array.Empty<byte>());
        }
    }
}
