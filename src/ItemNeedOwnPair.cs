/*
 * Holds an item together with a needed count and an owned count; the constructor stores them
 * unchanged.
 */
using System;

// 필요한 아이템 갯수와 가지고 있는 갯수
[Serializable]
public class ItemNeedOwnPair
{
    public data_item_element element;
    public int need;
    public int own;

    public ItemNeedOwnPair(data_item_element element, int need, int own)
    {
        this.element = element;
        this.need = need;
        this.own = own;
    }
}
