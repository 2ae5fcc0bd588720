using UnityEngine;

// 가운데 UI : 차지 핀 (마스터리 mastery_chargepin 을 배우면 보인다)
public class ui_center : MonoBehaviour
{
    public ui_center_pin pin;

    void Awake()
    {
        // Listener added in Awake. The pin updates only when Refresher.UI fires.
        Refresher.UI.AddListener(Refresh_UI);
    }

    void Refresh_UI()
    {
        pin.gameObject.SetActive((int)player.ins.mastery.dic["mastery_chargepin"] >= 1);
    }
}
