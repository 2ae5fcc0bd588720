/*
 * Draws one pooled skin cell: icon, selected marker, rank pips, and a faded look when the skin
 * isn't owned; clicking opens the skin popup.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_skin_cell : SimplePool_element<data_skin_element> {
    public Image img_icon;
    public GameObject img_selected;
    public CanvasGroup canvasGroup;

    public Image[] icon_rank;

    /// <summary>
    /// This Instantiate override just redraws the cell from Data.
    /// </summary>
    public override void Instantiate() {
        Refresh();
    }

    void Refresh() {
        bool has = player.ins.skin.dic[Data.type].Contains(Data);
        // The icon is looked up in data.ins.skin by type and name, not taken from Data.
        img_icon.sprite = data.ins.skin.dic[Data.type][Data.name].icon;
        img_selected.SetActive(player.ins.skin.selected[Data.type] == Data);

        int rank = player.ins.skin.Get_Rank(Data);

        // Pips up to rank_max are shown, opaque only when the skin is owned and the pip is at or
        // below the current rank. E.g. rank_max 4 and owned at rank 2: pips 0 to 2 are opaque, 3
        // and 4 are at 0.25, and later ones are hidden.
        for (int i = 0, max = icon_rank.Length; i < max; i++) {
            Color color = Color.white;
            if (i <= Data.rank_max) {
                icon_rank[i].gameObject.SetActive(true);
                if (has) {
                    if (i <= rank) {
                        color.a = 1;
                    } else {
                        color.a = 0.25f;
                    }
                } else {
                    color.a = 0.25f;
                }
                icon_rank[i].color = color;
            } else {
                icon_rank[i].gameObject.SetActive(false);
            }
        }

        if (has) {
            canvasGroup.alpha = 1;
        } else {
            canvasGroup.alpha = 0.25f;
        }
    }

    public void OnClick () {
        ui.ins.popup.Add_Skin(Data, ui_popup_skin.State.none);
    }
}
