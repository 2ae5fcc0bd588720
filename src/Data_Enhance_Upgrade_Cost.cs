using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> 업그레이드 비용 : lv -> lv+1 에 cost_base * cost_mult^lv </summary>
[System.Serializable]
public class Data_Enhance_Upgrade_Cost {
    public data_currency_element currency_type;
    public ObscuredDouble cost_base;
    public ObscuredDouble cost_mult = 1;

    public double Calculate(int lv) {
        // Floored to whole units: base 100 and mult 1.5 give 225 at lv 2, and floor(337.5) = 337
        // at lv 3.
        return System.Math.Floor((double)cost_base * System.Math.Pow((double)cost_mult, lv));
    }

    /// <summary> lv -> lv+1 비용 </summary>
    public CurNumPair getUpgradeCost(int lv) {
        return new CurNumPair(currency_type, Calculate(lv));
    }

    /// <summary> lv -> lv-1 로 되돌릴 때 돌려받는 양 (마지막 업그레이드 비용) </summary>
    public CurNumPair getRefundCost(int lv) {
        return new CurNumPair(currency_type, Calculate(lv - 1));
    }
}
