using UnityEngine;
using UnityEngine.UI;

// 차지 핀 : 슬라이더로 차지를 어디까지 채울지 정한다 (game.charge_max)
public class ui_center_pin : MonoBehaviour
{
    public Slider slider_pin;

    /// <summary>
    /// Awake runs once, so re-enabling keeps the player's last value.
    /// </summary>
    void Awake()
    {
        // 처음에는 끝까지 (가득 차지)
        slider_pin.value = slider_pin.maxValue;
    }
}
