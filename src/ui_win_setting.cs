/*
 * Mirrors the current game settings into a settings window and writes toggle changes back.
 * Refresh_UI disables the button for whichever option is already chosen, copies volumes and toggle
 * states from addon.ins.setting, and shows the live and saved play-service ids. It runs on enable
 * once the player is loaded, and again whenever Refresher.UI fires. Each toggle_changed_ handler
 * compares its toggle with the stored value and writes only on a difference. Refreshser broadcasts
 * Refresher.UI so this window and other listening windows redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_setting : ui_win_base {
    public GameObject button_gpgs_connect;
    public GameObject button_gpgs_disconnect;
    public Button button_fps_min;
    public Button button_fps_mid;
    public Button button_fps_max;
    public Button button_res_min;
    public Button button_res_mid;
    public Button button_res_max;
    public Button button_lang_en;
    public Button button_lang_kr;
    public Button button_lang_jp;
    public Button button_lang_ch;
    public Button button_lang_tw;
    public Button button_quality_high;
    public Button button_quality_low;
    public Button button_popup_0;
    public Button button_popup_1;
    public Button button_popup_2;
    public Button button_tip_1;
    public Button button_tip_2;
    public Button button_tip_0;

    public Toggle toggle_itemeffect;
    public Toggle toggle_skilleffect;
    public Toggle toggle_vibrate;
    public Toggle toggle_push;
    public Toggle toggle_mute;
    public Toggle toggle_sound_sonar;
    public Toggle toggle_damage;
    public Toggle toggle_fastupgrade;
    public Toggle toggle_autosave;

    public Slider slider_volume_ambient;
    public Slider slider_volume_bgm;
    public Slider slider_volume_sfx;

    public Text text_gpgs_id_data;
    public Text text_gpgs_id_now;
    public Text text_version;

    /// <summary>
    /// Subscribes before the first draw; if the player isn't loaded yet, the window keeps its
    /// prefab state until the next Refresher.UI broadcast.
    /// </summary>
    void OnEnable () {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }

    /// <summary>
    /// Unsubscribes so a hidden window no longer redraws on broadcasts.
    /// </summary>
    private void OnDisable () {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    void Refresh_UI () {
        // Each button row acts as a radio group: the button matching the current value is
        // disabled. FPS falls into three bands (up to 15, above 15 up to 30, above 30); e.g. fps
        // 30 disables only the mid button.
        button_fps_min.interactable = !(addon.ins.setting.fps <= 15);
        button_fps_mid.interactable = !(addon.ins.setting.fps > 15 && addon.ins.setting.fps <= 30);
        button_fps_max.interactable = !(addon.ins.setting.fps > 30);

        // Resolution index 0 disables max, 1 disables mid, and 2 or above disables min.
        button_res_min.interactable = !(addon.ins.setting.resolution >= 2);
        button_res_mid.interactable = !(addon.ins.setting.resolution == 1);
        button_res_max.interactable = !(addon.ins.setting.resolution == 0);

        // Language is read from a static on addon_setting, not from the addon.ins.setting instance
        // used elsewhere here.
        button_lang_en.interactable = addon_setting.language != stringFormat.lang_type.en;
        button_lang_kr.interactable = addon_setting.language != stringFormat.lang_type.kr;
        button_lang_jp.interactable = addon_setting.language != stringFormat.lang_type.jp;
        button_lang_ch.interactable = addon_setting.language != stringFormat.lang_type.ch;
        button_lang_tw.interactable = addon_setting.language != stringFormat.lang_type.tw;

        button_quality_high.interactable = !(addon.ins.setting.water == anim_water.Quality.high);
        button_quality_low.interactable = !(addon.ins.setting.water == anim_water.Quality.low);

        button_tip_0.interactable = addon.ins.setting.tip != 0;
        button_tip_1.interactable = addon.ins.setting.tip != 1;
        button_tip_2.interactable = addon.ins.setting.tip != 2;

        // Mapping to note: button 0 is off, button 1 is all, button 2 is half.
        button_popup_0.interactable = !(addon.ins.setting.popup == addon_setting.PopupType.off);
        button_popup_1.interactable = !(addon.ins.setting.popup == addon_setting.PopupType.all);
        button_popup_2.interactable = !(addon.ins.setting.popup == addon_setting.PopupType.half);

        // Each slider shows the stored volume for its own sound group.
        slider_volume_ambient.value = addon.ins.setting.Get_volume(sound.group_type.ambient);
        slider_volume_bgm.value = addon.ins.setting.Get_volume(sound.group_type.bgm);
        slider_volume_sfx.value = addon.ins.setting.Get_volume(sound.group_type.sfx);

        toggle_itemeffect.isOn = addon.ins.setting.item_effect;
        toggle_skilleffect.isOn = addon.ins.setting.skill_effect;
        toggle_vibrate.isOn = addon.ins.setting.vibrate;
        // Push state comes from the igaworks component rather than the settings object.
        toggle_push.isOn = addon.ins.igaworks.push_enabled;
        toggle_mute.isOn = addon.ins.setting.mute;
        toggle_fastupgrade.isOn = addon.ins.setting.fast_upgrade;
        toggle_damage.isOn = addon.ins.setting.damage;
        toggle_sound_sonar.isOn = addon.ins.setting.sound_sonar;
        toggle_autosave.isOn = addon.ins.setting.autosave;

        // Exactly one of the connect and disconnect buttons is visible.
        bool isConnected = addon.ins.social.isConnected;
        button_gpgs_connect.SetActive(!isConnected);
        button_gpgs_disconnect.SetActive(isConnected);

        // When disconnected, the live id line shows the localized error text in place of an id.
        if (isConnected) {
            text_gpgs_id_now.text =string.Format("{0} : {1}", stringFormat.get_language("menu_setting_gpgs_id_now"), addon.ins.social.id);
        } else {
            text_gpgs_id_now.text =string.Format("{0} : {1}", stringFormat.get_language("menu_setting_gpgs_id_now"), stringFormat.get_language("menu_setting_gpgs_id_now_error"));
        }

        // The saved id comes from player data, not the live connection, so it can differ from the
        // live id; a null or empty value shows the same error text.
        if (string.IsNullOrEmpty(player.ins.setting.gpgs_id)) {
            text_gpgs_id_data.text = string.Format("{0} : {1}", stringFormat.get_language("menu_setting_gpgs_id_data"), stringFormat.get_language("menu_setting_gpgs_id_now_error"));
        } else {
            text_gpgs_id_data.text = string.Format("{0} : {1}", stringFormat.get_language("menu_setting_gpgs_id_data"), player.ins.setting.gpgs_id);
        }
        text_version.text = Main.ins.BuildOptions.Version.ToString();
    }

    /// <summary>
    /// No write happens when the toggle already matches the setting, e.g. right after Refresh_UI
    /// has copied the value in; the other handlers follow the same pattern.
    /// </summary>
    public void toggle_changed_itemeffect () {
        if (toggle_itemeffect.isOn != addon.ins.setting.item_effect) {
            addon.ins.setting.item_effect = toggle_itemeffect.isOn;
        }
    }

    public void toggle_changed_skilleffect () {
        if (toggle_skilleffect.isOn != addon.ins.setting.skill_effect) {
            addon.ins.setting.skill_effect = toggle_skilleffect.isOn;
        }
    }

    public void toggle_changed_vibrate () {
        if (toggle_vibrate.isOn != addon.ins.setting.vibrate) {
            addon.ins.setting.vibrate = toggle_vibrate.isOn;
            // Plays a vibration right after the new value is stored.
            addon.ins.setting.Vibrate_Play();
        }
    }

    /// <summary>
    /// Set_Push takes no value, so it is called only when the toggle and push_enabled disagree; the
    /// next refresh shows whatever push_enabled becomes.
    /// </summary>
    public void toggle_changed_push () {
        if (toggle_push.isOn != addon.ins.igaworks.push_enabled) {
            addon.ins.igaworks.Set_Push();
        }
    }

    public void toggle_changed_mute () {
        if (toggle_mute.isOn != addon.ins.setting.mute) {
            addon.ins.setting.mute = toggle_mute.isOn;
        }
    }

    public void toggle_changed_fastupgrade () {
        if (toggle_fastupgrade.isOn != addon.ins.setting.fast_upgrade) {
            addon.ins.setting.fast_upgrade = toggle_fastupgrade.isOn;
        }
    }

    public void toggle_changed_damage () {
        if (toggle_damage.isOn != addon.ins.setting.damage) {
            addon.ins.setting.damage = toggle_damage.isOn;
        }
    }

    public void toggle_changed_sound_sonar () {
        if (toggle_sound_sonar.isOn != addon.ins.setting.sound_sonar) {
            addon.ins.setting.sound_sonar = toggle_sound_sonar.isOn;
        }
    }

    public void toggle_changed_autosave () {
        if (toggle_autosave.isOn != addon.ins.setting.autosave) {
            addon.ins.setting.autosave = toggle_autosave.isOn;
        }
    }

    /// <summary>
    /// Plays a click sound and broadcasts Refresher.UI, which redraws this window and every other
    /// enabled listener.
    /// </summary>
    public void Refreshser () {
        sound.ins.Play_Sfx("sfx_tic_pos");
        Refresher.UI.Invoke();
    }
}
