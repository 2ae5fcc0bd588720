/*
 * Writes its own slider's value into the volume setting for the chosen sound group; the slider is
 * looked up on first access and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_setting_volume : MonoBehaviour {

    private Slider _mySlider;
    public Slider mySlider {
        get {
            if (_mySlider == null) {
                _mySlider = GetComponent<Slider>();
            }
            return _mySlider;
        }
    }

    public sound.group_type group;

    public void Change_volume () {
        addon.ins.setting.Set_volume(group, mySlider.value);
    }
}
