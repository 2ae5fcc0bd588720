/*
 * Shows whether each of two social-page rewards has been claimed, and on click grants a one-time
 * 20-diamond mail reward before opening the page. The claimed flags live in player settings, so
 * after every click the shared UI refresh event runs Refresh_UI, which copies those flags into
 * each button's selected state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_credit : ui_win_base {
    public ui_button_selectable button_twitter, button_facebook;

    void OnEnable() {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }
    void OnDisable() {
        Refresher.UI.RemoveListener(Refresh_UI);
    }
    void Refresh_UI() {
        button_twitter.selected = player.ins.setting.reward_twitter;
        button_facebook.selected = player.ins.setting.reward_facebook;
    }

    public void OnClick_Twitter() {
        // The flag is set right after the grant, so later clicks only open the page and never pay
        // a second time.
        if (!player.ins.setting.reward_twitter) {
            player.ins.currency.diamond.Add_Mail(20, button_twitter.transform.position, false, "Twitter Reward");
            player.ins.setting.reward_twitter = true;
        }
        addon.ins.url.Open("https://twitter.com/ExampleStudio");

        Refresher.UI.Invoke();
    }
    public void OnClick_Facebook() {
        if (!player.ins.setting.reward_facebook) {
            player.ins.currency.diamond.Add_Mail(20, button_facebook.transform.position, false, "Facebook Reward");
            player.ins.setting.reward_facebook = true;
        }
        addon.ins.url.Open("https://www.facebook.com/ExampleStudio");

        Refresher.UI.Invoke();
    }
}
