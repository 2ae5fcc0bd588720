/*
 * Exposes game settings as properties backed by PlayerPrefs under keys prefixed with "setting_",
 * and each setter saves at once. Frame rate, resolution and mute are also applied to the engine
 * when set, and again in Awake, so stored values take effect on start. Language falls back to one
 * derived from the system language when nothing valid is stored. A device id is created on first
 * read.
 */
using System;
using UnityEngine;

// 설정 : 설정 창(ui_win_setting)이 보여주고 바꾸는 값들, PlayerPrefs에 보관
public class addon_setting : MonoBehaviour
{
    public enum PopupType { off, all, half }

    const string KEY = "setting_";
    /// <summary>
    /// Indexed by the resolution setting: 0 is full size, 1 is three quarters and 2 is half of the
    /// native size.
    /// </summary>
    static readonly float[] resolution_scale = { 1f, 0.75f, 0.5f };
    static Resolution resolution_native;
    /// <summary>
    /// Static, so only the first Awake records the native resolution and later instances reuse it
    /// instead of reading a value already scaled by SetResolution.
    /// </summary>
    static bool resolution_native_saved;

    void Awake()
    {
        if (!resolution_native_saved)
        {
            resolution_native = Screen.currentResolution;
            resolution_native_saved = true;
        }
        Apply_fps();
        Apply_resolution();
        Apply_mute();
    }

    #region language
    public static stringFormat.lang_type language
    {
        get
        {
            stringFormat.lang_type lang;
            // An empty or unrecognised stored string fails to parse and falls back to the system
            // language.
            if (Enum.TryParse(PlayerPrefs.GetString(KEY + "language"), out lang)) return lang;
            return language_system;
        }
        set
        {
            PlayerPrefs.SetString(KEY + "language", value.ToString());
            PlayerPrefs.Save();
        }
    }

    public static string lang_type_string
    {
        get { return language.ToString(); }
    }

    static stringFormat.lang_type language_system
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean: return stringFormat.lang_type.kr;
                case SystemLanguage.Japanese: return stringFormat.lang_type.jp;
                case SystemLanguage.Chinese:
                // Generic Chinese and Simplified Chinese both map to ch, and Traditional maps to
                // tw. Every unlisted language gets en.
                case SystemLanguage.ChineseSimplified: return stringFormat.lang_type.ch;
                case SystemLanguage.ChineseTraditional: return stringFormat.lang_type.tw;
                default: return stringFormat.lang_type.en;
            }
        }
    }

    public void Set_language(int lang)
    {
        language = (stringFormat.lang_type)lang;
    }
    #endregion

    #region view
    public PopupType popup
    {
        // Defaults to all when nothing is stored.
        get { return (PopupType)PlayerPrefs.GetInt(KEY + "popup", (int)PopupType.all); }
        set { Set_int("popup", (int)value); }
    }
    public void Set_popup(int popup)
    {
        this.popup = (PopupType)popup;
    }

    // 0 : 끔, 1 : 모든 도움말, 2 : 알림만
    public int tip
    {
        get { return PlayerPrefs.GetInt(KEY + "tip", 1); }
        set { Set_int("tip", value); }
    }
    public void Set_tip(int tip)
    {
        this.tip = tip;
    }

    public int fps
    {
        // Defaults to 30; the setter applies Application.targetFrameRate right away.
        get { return PlayerPrefs.GetInt(KEY + "fps", 30); }
        set { Set_int("fps", value); Apply_fps(); }
    }
    public void Set_fps(int fps)
    {
        this.fps = fps;
    }
    void Apply_fps()
    {
        Application.targetFrameRate = fps;
    }

    // 0 : 최대, 1 : 중간, 2 : 최소
    public int resolution
    {
        get { return PlayerPrefs.GetInt(KEY + "resolution", 0); }
        set { Set_int("resolution", value); Apply_resolution(); }
    }
    public void Set_resolution(int resolution)
    {
        this.resolution = resolution;
    }
    void Apply_resolution()
    {
        // Stored values out of range are clamped to the nearest entry, e.g. 5 uses index 2. A
        // native 1080x1920 at index 1 becomes 810x1440, fullscreen.
        float scale = resolution_scale[Mathf.Clamp(resolution, 0, resolution_scale.Length - 1)];
        Screen.SetResolution(Mathf.RoundToInt(resolution_native.width * scale), Mathf.RoundToInt(resolution_native.height * scale), true);
    }

    public anim_water.Quality water
    {
        get { return (anim_water.Quality)PlayerPrefs.GetInt(KEY + "water", (int)anim_water.Quality.high); }
        set { Set_int("water", (int)value); }
    }
    public void Set_water(int water)
    {
        this.water = (anim_water.Quality)water;
    }

    public bool item_effect
    {
        get { return Get_bool("item_effect", true); }
        set { Set_bool("item_effect", value); }
    }
    public bool skill_effect
    {
        get { return Get_bool("skill_effect", true); }
        set { Set_bool("skill_effect", value); }
    }
    public bool damage
    {
        get { return Get_bool("damage", true); }
        set { Set_bool("damage", value); }
    }
    #endregion

    #region sound
    public bool mute
    {
        get { return Get_bool("mute", false); }
        set { Set_bool("mute", value); Apply_mute(); }
    }
    void Apply_mute()
    {
        // Mute sets the global listener volume. The per-group volumes below are stored separately
        // under "volume_" plus the group name, default to 1, and are left untouched by mute.
        AudioListener.volume = mute ? 0f : 1f;
    }

    public float Get_volume(sound.group_type group)
    {
        return PlayerPrefs.GetFloat(KEY + "volume_" + group.ToString(), 1f);
    }
    public void Set_volume(sound.group_type group, float volume)
    {
        PlayerPrefs.SetFloat(KEY + "volume_" + group.ToString(), volume);
        PlayerPrefs.Save();
    }

    public bool sound_sonar
    {
        get { return Get_bool("sound_sonar", true); }
        set { Set_bool("sound_sonar", value); }
    }
    #endregion

    #region vibrate
    public bool vibrate
    {
        get { return Get_bool("vibrate", true); }
        set { Set_bool("vibrate", value); }
    }
    public void Vibrate_Play()
    {
        // Vibrates only while the setting is on, which is the default.
        if (vibrate) Handheld.Vibrate();
    }
    #endregion

    #region game
    public bool fast_upgrade
    {
        get { return Get_bool("fast_upgrade", false); }
        set { Set_bool("fast_upgrade", value); }
    }
    public bool autosave
    {
        get { return Get_bool("autosave", true); }
        set { Set_bool("autosave", value); }
    }

    // 기기 고유 아이디 : 처음 한 번 만들어 보관
    public string GUID_ID
    {
        get
        {
            // The id is generated only when the key is missing and is then read back on every
            // call, so it stays the same until PlayerPrefs is cleared.
            if (!PlayerPrefs.HasKey(KEY + "GUID_ID"))
            {
                PlayerPrefs.SetString(KEY + "GUID_ID", Guid.NewGuid().ToString());
                PlayerPrefs.Save();
            }
            return PlayerPrefs.GetString(KEY + "GUID_ID");
        }
    }
    #endregion

    bool Get_bool(string key, bool value_default)
    {
        // Booleans are stored as 1 or 0, and any stored value other than 1 reads as false.
        return PlayerPrefs.GetInt(KEY + key, value_default ? 1 : 0) == 1;
    }
    void Set_bool(string key, bool value)
    {
        Set_int(key, value ? 1 : 0);
    }
    void Set_int(string key, int value)
    {
        // Every write is saved immediately, not batched.
        PlayerPrefs.SetInt(KEY + key, value);
        PlayerPrefs.Save();
    }
}
