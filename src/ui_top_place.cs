/*
 * Top bar widget for the ship's current place: name, travel time, a state icon, a notice icon and
 * a quest marker. Refresh_UI, run on Refresher.UI, recomputes all of these; Refresh_Sec, run each
 * second, updates the travel countdown and shows the charge icon as soon as charge becomes ready
 * between UI refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using Candlelight.UI;

public class ui_top_place : MonoBehaviour
{
    public GameObject icon_notice;
    public HyperText text_place;
    public HyperText text_timeLeft;
    public Image img_placeState;
    public Image img_quest;

    void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
        Refresher.Sec.AddListener(Refresh_Sec);
    }

    //refreshers

    void Refresh_UI()
    {
        // The button is disabled only while the ship is at its start position and no fish has been
        // caught successfully.
        GetComponent<Button>().interactable = !(player.ins.ship.isStartPos && player.ins.record.Get_Dic("record_fish_success").isZero);

        //place
        if (player.ins.ship.place != null)
        {
            text_place.text = stringFormat.get_language(player.ins.ship.place.name);
        }
        else
        {
            text_place.text = stringFormat.get_language("place_pleaseSet");
        }


        //timeleft
        if (!player.ins.ship.moving)
        {
            // While moving, the text is left for Refresh_Sec to fill.
            text_timeLeft.text = "...";
        }

        //icon notice, placestate
        bool icon_notice_bool = false;
        Sprite sp = null;

        // Icon priority for field places: charge ready on a place ranked below the character shows
        // the charge icon; a place at the character's rank shows the boss icon; else a
        // multiple-boss place with another available boss shows the boss or charge icon by that
        // fish's type; else the notice. Other place types use their own icon, and no place shows
        // the notice.
        if (player.ins.ship.place != null)
        {
            if (player.ins.ship.place.type == data_place.Type.field)
            {
                data_place_element_field place = player.ins.ship.place as data_place_element_field;

                //charge
                if (player.ins.place.Get_dic(player.ins.ship.place).charge_isReady && (int)player.ins.ship.place.rank < (int)player.ins.character.rank)
                {
                    sp = data.ins.sprite.dic["map_charge_fish"];

                }
                //my boss
                else if ((int)player.ins.ship.place.rank == (int)player.ins.character.rank)
                {
                    sp = data.ins.sprite.dic["map_boss"];

                }
                //multipleboss
                else if (place.multiple_boss && place.another_avaliable_boss != null)
                {
                    // A fish of any other type leaves both the icon and the notice hidden.
                    if (place.another_avaliable_boss.type == data_fish.Type.boss)
                    {
                        sp = data.ins.sprite.dic["map_boss"];
                    }
                    else if (place.another_avaliable_boss.type == data_fish.Type.rare)
                    {
                        sp = data.ins.sprite.dic["map_charge_fish"];
                    }
                }
                //normal fish place
                else
                {
                    icon_notice_bool = true;
                }
            }
            else
            {
                sp = player.ins.ship.place.icon;
            }
        }
        else
        {
            icon_notice_bool = true;
        }

        // The notice is hidden during travel.
        icon_notice.SetActive(icon_notice_bool && !player.ins.ship.moving);

        img_placeState.gameObject.SetActive(sp != null);
        img_placeState.sprite = sp;

        //quest
        if (player.ins.ship.place != null)
        {
            img_quest.gameObject.SetActive(player.ins.quest.doing_place.Contains(player.ins.ship.place));
        }
        else
        {
            img_quest.gameObject.SetActive(false);
        }
    }

    public void Refresh_Sec()
    {
        // Acts only when no icon is shown, so an existing boss icon is not replaced.
        if (!img_placeState.gameObject.activeSelf && player.ins.ship.place != null
            && player.ins.ship.place.type == data_place.Type.field
            && (int)player.ins.ship.place.rank < (int)player.ins.character.rank
            && player.ins.place.Get_dic(player.ins.ship.place).charge_isReady)
        {
            img_placeState.gameObject.SetActive(true);
            img_placeState.sprite = data.ins.sprite.dic["map_charge_fish"];
        }

        //timeLeft
        if (player.ins.ship.moving)
        {
            // Seconds left is distance over speed, truncated: 300 over 5 gives 60.
            text_timeLeft.text = string.Format("{0}..({1})", stringFormat.get_language("moving"), stringFormat.sec_toTime((int)(player.ins.ship.distance / player.ins.ship.speed)));
        }
    }
}
