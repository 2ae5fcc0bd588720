/*
 * Shows a skin's icon, type, texts, rank pips and stats, with a select button when the player owns
 * it and otherwise a buy button or a line saying where it comes from. Open fixes the rank to
 * display: the owned rank for owned skins, else the skin's minimum rank. The state picks the buy
 * path: buy uses the normal price, events uses the event currency and price, and none shows the
 * source text. Buying and selecting pop this popup, while preview pushes a preview popup on top of
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_popup_skin : MonoBehaviour
{
    /// <summary>
    /// How an unowned skin can be obtained from this popup.
    /// </summary>
    public enum State
    {
        none = 0,
        buy,
        events
    }

    public Text text_name;
    public Text text_info;
    public Text text_price;
    public Text text_stat;
    public Text text_from;

    public Image img_sprite;
    public Image img_type;

    private data_skin_element skin;
    private int rank;
    public GameObject button_buy;
    public GameObject button_select;
    public GameObject panel_from;

    public Image[] icon_rank;
    private State state;

    public void Open(data_skin_element skin, State state)
    {
        gameObject.SetActive(true);
        this.skin = skin;
        this.state = state;


        // Ownership is checked in the player's list for this skin's type.
        bool isOwn = player.ins.skin.dic[skin.type].Contains(skin);

        rank = 0;
        img_sprite.sprite = skin.icon;
        img_type.sprite = data.ins.sprite.dic["skin_" + skin.type.ToString()];
        text_name.text = stringFormat.get_language(skin.name);
        text_info.text = stringFormat.get_language("info_" + skin.name);

        if (isOwn)
        {
            rank = player.ins.skin.Get_Rank(skin);

            button_select.SetActive(true);
            button_buy.SetActive(false);
            panel_from.SetActive(false);

        }
        else
        {
            button_select.SetActive(false);
            rank = skin.rank_min;

            if (state == State.buy)
            {
                button_buy.SetActive(true);
                panel_from.SetActive(false);
                text_price.text = skin.price.toStringFormat(true);
            }                
            else if (state == State.events)
            {
                button_buy.SetActive(true);
                panel_from.SetActive(false);
                text_price.text = skin.events.currency.toStringFormat(skin.events.skin_price, true);
            }
            else
            {
                button_buy.SetActive(false);
                panel_from.SetActive(true);
                text_from.text = skin.from;
            }

            
        }

        // Pips 0..rank_max are shown, those above the displayed rank at quarter alpha, and pips
        // past rank_max are hidden. Example: rank_max 4 and rank 2 show five pips with the last
        // two faded.
        for(int i = 0, cnt = icon_rank.Length; i<cnt; i++)
        {
            if(i <= skin.rank_max)
            {
                icon_rank[i].gameObject.SetActive(true);

                Color col = Color.white;
                if (i > rank)
                {
                    col.a = 0.25f;
                }
                icon_rank[i].color = col;
            }
            else
            {
                icon_rank[i].gameObject.SetActive(false);
            }
        }

        
        // Stats are for the displayed rank, so an unowned skin shows its minimum-rank stats.
        text_stat.text = player.ins.skin.stats_toString(skin, rank);
    }

    public void Click_Buy()
    {
        // The buy closure buys, plays a sound and pops the popup; event purchases pass true as the
        // last flag.
        System.Action action =
            () => {
                player.ins.skin.Buy(skin, button_buy.transform.position, false, state == State.events);

                sound.ins.Play_Sfx("sfx_tic_pos");
                ui.ins.popup.Next();
            };

        // When the skin type's stat cannot be used yet, the purchase is handed to a warning with
        // continue and cancel choices instead of running at once.
        if (!player.ins.skin.Get_Stat(skin.type).canUse())
        {
            ui.ins.warning.Add("warning_skin_notyet", "continue" , "cancel" ,  action);
        }
        else
        {
            action();
        }
    }

    public void Click_Select()
    {
        player.ins.skin.Set_Skin(skin);
        sound.ins.Play_Sfx("sfx_tic_pos");

        ui.ins.popup.Next();
    }

    /// <summary>
    /// The preview is pushed onto the popup queue, so this skin popup is hidden and reopened with
    /// the same skin after the preview closes.
    /// </summary>
    public void Click_Preview()
    {
        ui.ins.popup.Add_Previes(skin);
    }
        
}
