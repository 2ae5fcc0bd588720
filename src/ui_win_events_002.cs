/*
 * Offers one fixed skin that comes with 10 potions, and disables its button once the player owns
 * that skin.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_events_002 : MonoBehaviour {
    public Button button_skin;
    public data_skin_element skin_exam;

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
        button_skin.interactable = !player.ins.skin.dic[skin_exam.type].Contains(skin_exam);
    }

    public void Click_Skin() {
        // Ownership is checked again here, and potion capacity is tested before anything is
        // granted, so a full potion stock gives an alert and grants neither the skin nor the
        // potions.
        if (player.ins.skin.dic[skin_exam.type].Contains(skin_exam)) return;
        
        if (!player.ins.currency.potion.Can_Add(10)) {
            ui.ins.alert.alert("alert_max_potion_consume", true);
            return;
        }
        player.ins.skin.Add(skin_exam, button_skin.transform.position);
        player.ins.currency.potion.Add(10, button_skin.transform.position);

        Refresher.UI.Invoke();
    }
}
