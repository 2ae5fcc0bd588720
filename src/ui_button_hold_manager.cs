/*
 * Turns a held button into repeated hold events that speed up the longer the press lasts, and
 * fires a single click only when the press produced no hold event and was not a drag. Pointer down
 * resets the counters, Update times the ticks while down, and pointer up ends the hold. With fast
 * upgrade off, each tick raises an alert instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Button))]
public class ui_button_hold_manager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public UnityEvent onPointerClick;
    public UnityEvent onPointerHold;

    private float Tick_Time = 0.7f;
    private float Tick_Inertia_Factor = 0.5f;
    private int Tick_Inertia_MaxStep = 4;
    private int Tick_Inertia_Count_Tick = 3;

    private bool down;
    private int invoke_count;
    private float tick_time_count;

    void Awake()
    {
        init();
    }

    void OnEnable()
    {
        init();
    }

    void init()
    {
        down = false;
        invoke_count = 0;
        tick_time_count = 0f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        invoke_count = 0;
        tick_time_count = 0f;
        down = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        down = false;

        if (invoke_count == 0 && !eventData.dragging)
        {
            onPointerClick.Invoke();
        }
    }

    public void OnPointerCancel()
    {
        down = false;
        invoke_count = 0;
        tick_time_count = 0f;
    }

    void Update()
    {
        if (down)
        {
            // The interval halves for each started group of three hold events, up to four
            // halvings: 0.7s before the first, 0.35s while invoke_count is 1 to 3, 0.175s at 4 to
            // 6, and 0.04375s from 10 on.
            float current_tick_time = Tick_Time * Mathf.Pow(Tick_Inertia_Factor, Mathf.Clamp(Mathf.Ceil((float)invoke_count / Tick_Inertia_Count_Tick), 0f, Tick_Inertia_MaxStep));
            tick_time_count += Time.deltaTime;

            if (tick_time_count > current_tick_time)
            {
                // Here invoke_count stays 0, so the alert repeats every 0.7s and releasing still
                // fires the click.
                if (!addon.ins.setting.fast_upgrade)
                {
                    ui.ins.alert.alert("alert_turn_fastupgrade_on", true);
                    tick_time_count = 0f;
                }
                else
                {
                    onPointerHold.Invoke();
                    tick_time_count = 0f;
                    invoke_count++;
                }
            }
        }
    }
}
