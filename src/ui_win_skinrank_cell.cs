/*
 * Shows one skin's icon, name, current and next rank, and upgrade price, colored red when the
 * player owns too little of the currency, and upgrades that skin when clicked. Refresh must run
 * before a click so the skin is set.
 */
using UnityEngine;
using UnityEngine.UI;

// 스킨 랭크 창의 칸 : 스킨, 지금 랭크 → 다음 랭크, 올리는 값 (보석). 누르면 랭크를 올린다.
public class ui_win_skinrank_cell : MonoBehaviour {
    public Image img_icon;
    public Text text_name;
    public Text text_rank;
    public Text text_price;

    data_skin_element skin;

    public void Refresh (data_skin_element skin) {
        this.skin = skin;

        int rank = player.ins.skin.Get_Rank(skin);
        CurNumPair price = skin.price_upgrade(rank);

        img_icon.sprite = skin.icon;
        text_name.text = stringFormat.get_language(skin.name);
        // Ranks display one-based, so a stored rank of 0 shows as 1 → 2.
        text_rank.text = string.Format("{0} → <green>{1}</green>", rank + 1, rank + 2);
        text_price.text = stringFormat.compare_need(price.currency, player.ins.currency.Get_dic(price.currency.name).num, price.num, true);
    }

    public void OnClick_Upgrade () {
        player.ins.skin.Upgrade(skin);
    }
}
