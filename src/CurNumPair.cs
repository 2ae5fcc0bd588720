/*
 * Pairs a currency record with an amount held in an anti-cheat obscured double, and formats it
 * through the currency.
 */
using UnityEngine;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

// 잔고 페어 정보
[Serializable]
public class CurNumPair
{
    public data_currency_element currency;
    public ObscuredDouble num;

    public CurNumPair()
    {
        currency = null;
        num = 0;
    }

    public CurNumPair(data_currency_element currency,double num)
    {
        this.currency = currency;
        this.num = num;
    }

    public string toStringFormat(bool withIcon)
    {
        // The default constructor leaves currency null, so set it before formatting.
        return currency.toStringFormat(num, withIcon);
    }
}
