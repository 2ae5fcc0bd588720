/*
 * Pairs an item with an amount kept as ObscuredInt; the parameterless constructor leaves no item
 * and a zero amount.
 */
using System;

using CodeStage.AntiCheat.ObscuredTypes;

// 아이템 갯수 페어 정보
[Serializable]
public class ItemNumPair
{
    public data_item_element element;
    public ObscuredInt num;

    public ItemNumPair()
    {
        element = null;
        num = 0;
    }

    public ItemNumPair(data_item_element element, int num)
    {
        this.element = element;
        this.num = num;
    }
}
