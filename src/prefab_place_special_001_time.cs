/*
 * Shows a seconds countdown on a panel that eases to a 180-degree Y rotation when a time should
 * show and back to zero otherwise.
 */
using UnityEngine;

public class prefab_place_special_001_time : MonoBehaviour
{
    public Candlelight.UI.HyperText text_time;
    private Vector3 rot_back = new Vector3(0, 180, 0);
    string value_now;
    bool showTime;
    public void Set_timer_text(bool playing,int time)
    {
        // True when playing or when time is positive.
        showTime = !(!playing && !(time > 0));
        string str = stringFormat.sec_toTime(time);
        if(value_now != str)
        {
            value_now = str;
            text_time.text = value_now;
        }
    }
    void Update()
    {
        Vector3 rot = Vector3.zero;
        if (showTime)
            rot = rot_back;
        if(transform.localEulerAngles!= rot)
        {
            transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles,rot, Time.deltaTime * 3);
        }
    }
}
