/*
 * One inventory slot that handles press input. A short press sells the item on release. Holding
 * past durationThreshold (0.5 s) toggles the lock instead and broadcasts a refresh. Refresh binds
 * an item or null, and an empty slot ignores presses. An arrow marks the item when the craft at
 * the ship's current place needs it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_inven_cell : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    /// <summary>
    /// A cell counts as pressable only while it holds an item.
    /// </summary>
    private bool interactable { get { return item!=null; } }

    private bool isPressing;
    private bool longPressTriggered;
    private float timePressStarted, durationThreshold = 0.5f;

    public Image img_icon;
    public Image img_locked;
    public Image img_arrow;
    public Text text_num;

    private player_inven_element item;

    #region UNITY

    private void Update()
    {
        // Update polls the held time. isPressing is cleared before OnLongPress, so the later
        // pointer up does not also sell. Pressed at 10.0 s, the long press fires on the first
        // frame after 10.5 s and the release is ignored.
        if (isPressing && !longPressTriggered)
        {
            if (Time.time - timePressStarted > durationThreshold)
            {
                longPressTriggered = true;
                isPressing = false;
                OnLongPress();
            }
        }
    }
    #endregion

    #region PUNPOINTER
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (interactable == false) { return; }
        timePressStarted = Time.time;
        isPressing = true;
        longPressTriggered = false;
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // A sale happens only if the press was neither cancelled by exit nor consumed by a long
        // press, so dragging off the cell cancels it.
        if (isPressing && interactable)
        {
            player.ins.inven.Sell(item, this.transform.position, false);
        }
        isPressing = false;
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        isPressing = false;
    }
    #endregion

    #region REFRESH
    public void Refresh(player_inven_element item)
    {
        this.item = item;
        img_arrow.gameObject.SetActive(false);

        if (this.item == null)
        {
            img_icon.gameObject.SetActive(false);
            img_locked.gameObject.SetActive(false);

            // Clearing isPressing when the slot empties stops a press in progress from reaching
            // the long-press timer.
            isPressing = false;

            text_num.text = string.Empty;
        }

        else
        {
            data_place_element place_now = player.ins.ship.place_now;
            // The arrow is considered only when there is a current place and that place has a
            // craft set.
            if (place_now != null && player.ins.place.Get_dic(place_now).craft != null)
            {
                data_craft_element craft_now = player.ins.place.Get_dic(place_now).craft;
                if (player.ins.craft.Get_element(craft_now).Need_item(item.element))
                {
                    img_arrow.gameObject.SetActive(true);
                }
            }

            img_icon.gameObject.SetActive(true);
            img_locked.gameObject.SetActive(item.locked);
            img_icon.sprite = item.element.icon;
            // The shown count is stack + 1. Stack 2 shows 3, and stack 0 shows no number.
            if ((int)item.stack > 0)
            {
                text_num.text = ((int)item.stack + 1).ToString();
            }

            else
            {
                text_num.text = string.Empty;
            }
        }
    }
    #endregion

    #region ON BUTTON
    void OnLongPress()
    {
        if (interactable == false) { return; }
        // The alert follows the locked flag as read after Set_Locked. The broadcast then redraws
        // the lock icon.
        item.Set_Locked();

        if (item.locked)
        {
            ui.ins.alert.alert("alert_inven_locked", true);
        }
        else
        {
            ui.ins.alert.alert("alert_inven_unlocked", true);
        }

        Refresher.UI.Invoke();
    }
    #endregion
}
