/*
 * Fills the fish popup with a fish's localized name and description, its level, its large icon and
 * a type label sprite, and toggles the new/up badges from the given state.
 */
using UnityEngine;
using UnityEngine.UI;
using Candlelight.UI;

public class ui_popup_fish : MonoBehaviour
{
    public HyperText text_name;
    public HyperText text_lv;
    public HyperText text_info;

    public Image img_sprite;
    public Image img_type;
    public GameObject img_new;
    public GameObject img_up;


    public void Open(data_fish_element fish, ui_popup.State state, int lv)
    {
        gameObject.SetActive(true);

        img_new.SetActive(state == ui_popup.State.isNew);
        img_up.SetActive(state == ui_popup.State.isUp);

        // The badges are set before this check, so a null fish still shows the panel with its
        // badge state.
        if (fish == null) return;
        

        text_name.text = stringFormat.get_language(fish.name);
        text_lv.text = string.Format("<quad class=\"lv\"> {0}", lv);
        text_info.text = stringFormat.get_language("info_" + fish.name);

        img_sprite.sprite = fish.icon_big;
        // The type label sprite is looked up by the key "text_" plus the fish type name.
        img_type.sprite = data.ins.sprite.dic["text_" + fish.type.ToString()];

    }
}
