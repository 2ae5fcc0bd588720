/*
 * A pooled cell of the rank popup that shows its sprite data in img_icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_popup_rank_cell : SimplePool_element<Sprite>
{
    public Image img_icon;
    public override void Instantiate()
    {
        img_icon.sprite = Data;
    }
}
