using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class data_currency_element : ScriptableObject {
    public const string PREFIX = "cur_";
    /// <summary>
    /// Removes every occurrence of "cur_", not only the leading one.
    /// </summary>
    public string name_withoutPrefix {get {return name.Replace(PREFIX, string.Empty);}}

    public Sprite icon;

    /// <summary> 처음 시작할 때 가지고 있는 양 </summary>
    public ObscuredDouble init;
    public ObscuredDouble min;
    public ObscuredDouble max;

    /// <summary> true면 평행세계와 공유되는 화폐. false면 평행세계에서 따로 가진다. </summary>
    public ObscuredBool constant;

    /// <summary> 이 화폐가 열리는 rank. 0이면 기초 화폐 </summary>
    public ObscuredInt rank;

    /// <summary> 이벤트로 얻어지는 화폐일 경우, 그 이벤트 </summary>
    public data_events_element event_need;

    /// <summary> 글 속에 들어가는 아이콘 (HyperText quad) </summary>
    public string quad {get {return stringFormat.get_quad(name_withoutPrefix);}}

    /// <summary>
    /// Compares against base_rank, not the current rank. A rank of 0 is unlocked for any base_rank
    /// of 0 or more.
    /// </summary>
    public bool check_currency_unlocked() {
        return player.ins.character.base_rank >= rank;
    }

    /// <summary>
    /// With the icon, the quad and the number are joined by one space.
    /// </summary>
    public string toStringFormat(double num, bool withIcon = false) {
        if (withIcon)
            return string.Format("{0} {1}", quad, stringFormat.bigNum_toString(num));
        return stringFormat.bigNum_toString(num);
    }
}
