using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> 업그레이드 레벨별 능력치 </summary>
[System.Serializable]
public class Data_Enhance_Upgrade_Effect {
    public enum OpType {
        /// <summary> 더해지는 능력치 : factor * lv (0부터) </summary>
        Increase,
        /// <summary> 곱해지는 능력치 : 1 + factor * lv (1부터) </summary>
        Multiply
    }

    public OpType op_type;
    /// <summary> 레벨 1당 능력치 </summary>
    public ObscuredFloat factor;

    public float Calculate(int lv) {
        // With factor 0.1 at lv 3, Multiply gives 1.3 and Increase gives 0.3; lv 0 leaves the stat
        // unchanged.
        if (op_type == OpType.Multiply)
            return 1f + (float)factor * lv;
        return (float)factor * lv;
    }
}
