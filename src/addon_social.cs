/*
 * Wraps Google Play Games for sign-in, achievements, leaderboards and cloud saves through Unity's
 * Social API. Initialize must run first, so that Play Games is the platform behind Social.Active,
 * which the later casts rely on. Every report and UI call goes through SignInWithAction. It runs
 * its callback at once when already signed in and otherwise authenticates first. Cloud saves chain
 * four callbacks: the picker result sets isSaving, the open step reads it to choose upload or
 * download, and the read or write callback hides the loading panel and reports the outcome.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;

public class addon_social : MonoBehaviour
{
    #region init
    /// <summary>
    /// The saved-game calls further down need EnableSavedGames in this configuration, and Activate
    /// makes Play Games the platform that Social forwards to.
    /// </summary>
    public void Initialize()
    {
        PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();

        PlayGamesPlatform.InitializeInstance(configuration);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    #endregion

    #region Signin

    public void SignIn()
    {
        SignInWithAction(null);
    }

    public void SignInWithAction(Action<bool> action)
    {
        // Already signed in, so success is reported straight away without going back to the
        // platform.
        if(isConnected) { if (action != null) action(true); return; }
        // Chains a logging callback after the caller's. Using += on a null delegate yields just
        // the logging callback, so SignIn's null still authenticates.
        action += new Action<bool>(success =>
        {
            MyDebug.Log("Login : " + success);
            if (success)
            {
                MyDebug.Log(Social.localUser.id) ;
                MyDebug.Log(id);
                MyDebug.Log(Social.localUser.userName);
                MyDebug.Log(nickname);
            }
        });
        // Authenticate invokes the combined delegate with the result, so the caller's callback
        // runs before the logging one.
        PlayGamesPlatform.Instance.Authenticate(action);
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }
    /// <summary>
    /// Asks the platform on every read and caches nothing here, so id and nickname follow a
    /// sign-out at once.
    /// </summary>
    public bool isConnected
    {
        get
        {
            return PlayGamesPlatform.Instance.IsAuthenticated();
        }
    }

    public string id
    {
        get
        {
            // Returns null rather than querying the platform while signed out.
            if (!isConnected) return null;
            return PlayGamesPlatform.Instance.GetUserId();
        }
    }

    public string nickname
    {
        get
        {
            if (!isConnected) return null;
            return PlayGamesPlatform.Instance.GetUserDisplayName();
        }
    }

    #endregion
    #region 업적

    public void Achievement_ui()
    {
        // Pushes the fish achievements before opening the list so it shows current progress. The
        // nested reports re-enter SignInWithAction and take its already-connected shortcut.
        SignInWithAction(success =>
        {
            if (success)
            {
                Achievement_progress_fishes();
                Social.ShowAchievementsUI();
            }
        });
    }

    public void Achievement_progress(string code, double progress) //성취도 0 - 100 까지
    {
        // Nothing is reported in god mode or tester builds, so those sessions never touch the real
        // achievements.
        if (godmod.ins.isGodmod) return;
        if (Main.ins.BuildOptions.TesterMod) return;

        SignInWithAction(success =>
        {
            if (success)
            {
                // The report's result callback is empty, so a failed report is neither logged nor
                // retried.
                Social.ReportProgress(code, progress, success2 =>
                {
                });
            }
        });
    }

    /// <summary>
    /// Only code_gpgs is forwarded; code_gc is accepted but not passed on.
    /// </summary>
    public void Achievement_progress(string code_gpgs, string code_gc, double progress) //성취도 0 - 100 까지
    {
        Achievement_progress(code_gpgs, progress);
    }

    public void Achievement_progress_fishes()
    {
        // Every id listed by the fish data is reported at 100, the top of the 0-100 scale.
        foreach (string id in player.ins.fish.Achievement_Fishes)
            Achievement_progress(id, 100);
    }

    #endregion
    #region 랭킹

    public void Leaderboard_ui()
    {
        // Submits level, play time and best fish level first so the board reflects the current
        // values.
        SignInWithAction(success =>
        {
            if (success)
            {
                Leaderboard_score_Lv();
                Leaderboard_score_Playtime();
                Leaderboard_score_bestFish();
                Social.ShowLeaderboardUI();
            }
        });
    }

    public void Leaderboard_score(string code, long score) //향상된 점수만 업데이트함
    {
        // Same god-mode and tester-build guard as for achievements.
        if (godmod.ins.isGodmod) return;
        if (Main.ins.BuildOptions.TesterMod) return;

        SignInWithAction(success =>
        {
            if (success)
            {
                // Social.ReportScore takes the score before the board id, the reverse of this
                // method's parameter order.
                Social.ReportScore(score, code, success2 =>
                {
                });
            }
        });
    }

    public void Leaderboard_score(string code_gpgs, string code_gc, long score) //향상된 점수만 업데이트함
    {
        Leaderboard_score(code_gpgs, score);
    }

    public void Leaderboard_score_Lv()
    {
        Leaderboard_score("CgkIh--s0tQMEAIQMA", "best_0001", player.ins.character.lv);
    }

    public void Leaderboard_score_Playtime()
    {
        // The cast to long drops fractional seconds, so 3599.9 seconds is reported as 3599.
        Leaderboard_score("CgkIh--s0tQMEAIQOA", "playtime", (long)player.ins.time.passed);
    }

    public void Leaderboard_score_bestFish()
    {
        Leaderboard_score("CgkIh--s0tQMEAIQOQ", "bestfishlv", player.ins.fish.bestRecord_base);
    }

    #endregion
    #region 저장
    /// <summary>
    /// When signed out this only starts sign-in and returns, so the player has to open the saves
    /// again once connected.
    /// </summary>
    public void Savedgames_ui()
    {
        if(!isConnected)
        {
            SignIn();
            return;
        }
        // After the player confirms the warning, opens the picker listing up to 10 saves, without
        // a create button and with delete allowed.
        ui.ins.warning.Add("warning_saveCloud", "continue", "cancel", () =>
        {
            ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Saved Games", 10, false, true, SavedGameSelected);
        });
    }

    /// <summary>
    /// Set by SavedGameSelected and read by SavedGameOpened to tell an upload from a download. It
    /// is a single field, so a second flow started before the first reaches SavedGameOpened would
    /// overwrite it.
    /// </summary>
    bool isSaving = false;
    private void SavedGameSelected(SelectUIStatus _status, ISavedGameMetadata _game)
    {
        // The loading panel stays up across the asynchronous open, read or write calls. The error
        // branches and the read and write callbacks hide it again.
        ui.ins.loading.Panel_Load.SetActive(true);
        if (_status == SelectUIStatus.SavedGameSelected)
        {
            // An entry with no filename is taken as a new slot, named from the current month, day,
            // year, hour, minutes and seconds, and handled as an upload. A named entry is
            // downloaded. The open keeps the copy with the longest playtime on conflict, which is
            // why uploads write played time into the metadata.
            string filename = _game.Filename;
            if(string.IsNullOrEmpty(filename))
            {
                filename = DateTime.Now.ToString("MMddyyyyHmmss");
                MyDebug.Log(filename);
                isSaving = true;
            }
            else isSaving = false;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }
        else
        {
            ui.ins.loading.Panel_Load.SetActive(false);
            Debug.LogWarning("Error selecting save game: " + _status);
        }
    }

    private void SavedGameOpened(SavedGameRequestStatus _status, ISavedGameMetadata _game)
    {
        if (_status == SavedGameRequestStatus.Success)
        {
            if (isSaving)
            {
                // Uploads are refused when the player's settings reject the signed-in account id,
                // and in god mode.
                if(player.ins.setting.Check_GPGS_id(id) == false)
                {
                    ui.ins.alert.alert("alert_addon_gpgs_wrongId", true);
                    return;
                }
                if(player.ins.setting.godmod)
                {
                    ui.ins.alert.alert("alert_godmod", true);
                    return;
                }
                // Saves locally first so player.ins.json holds the current state before it is
                // turned into bytes.
                player.ins.Save();
                // Encoding.Default is also used to decode in SavedGameLoaded, and the two must
                // match for the text to round-trip.
                byte[] bytes = System.Text.Encoding.Default.GetBytes(player.ins.json.ToString());
                MyDebug.Log(bytes.Length);
                // Played time feeds the longest-playtime conflict rule, and the description shows
                // level and save time in the picker.
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedPlayedTime(System.TimeSpan.FromSeconds(player.ins.time.passed))
                    .WithUpdatedDescription(string.Format("Lv:{0} / Date:{1}", player.ins.character.lv, DateTime.Now.ToString("MM/dd/yyyy H:mm:ss")));
                SavedGameMetadataUpdate updatedMetadata = builder.Build();

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(_game, updatedMetadata, bytes, SavedGameWritten);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(_game, SavedGameLoaded);
            }
        }
        else
        {
            ui.ins.loading.Panel_Load.SetActive(false);
            Debug.LogWarning("Error opening game: " + _status);
        }
    }

    private void SavedGameLoaded(SavedGameRequestStatus _status, byte[] _data)
    {
        ui.ins.loading.Panel_Load.SetActive(false);
        if (_status == SavedGameRequestStatus.Success)
        {
            // Decodes with the same encoding that the upload used.
            string json = System.Text.Encoding.Default.GetString(_data);
            MyDebug.Log(json);

            // Nothing is applied unless the player confirms, and then the downloaded JSON is
            // handed to player.LoadCloud.
            ui.ins.warning.Add("warning_loadCloud", "continue", "cancel", () =>
            {
                player.ins.LoadCloud(json);
            });
        }
        else
        {
            Debug.LogWarning("Error reading game: " + _status);
        }
    }

    private void SavedGameWritten(SavedGameRequestStatus _status, ISavedGameMetadata _game)
    {
        // Hides the panel and alerts the player whether the commit succeeded or failed.
        ui.ins.loading.Panel_Load.SetActive(false);
        if (_status == SavedGameRequestStatus.Success)
        {
            ui.ins.alert.alert("alert_addon_gpgs_save_success");
            MyDebug.Log("SAVED!!");
        }
        else
        {
            ui.ins.alert.alert("alert_addon_gpgs_save_fail");
            Debug.LogWarning("Error saving game: " + _status);
        }
    }

    #endregion
}
