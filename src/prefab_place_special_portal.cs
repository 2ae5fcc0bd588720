/*
 * Reflects the dimension portal state. Refresh_UI runs on enable and on each UI event. While the
 * portal is locked, it disables both buttons and hides the door; otherwise it enables them and
 * shows the door open or closed according to dimension_door_active. An open door shows the current
 * difficulty, plus a max marker at MAX_DIFFICULTY.
 */
using UnityEngine;
using UnityEngine.UI;

public class prefab_place_special_portal : MonoBehaviour
{
    public ui_button button_portal;
    public ui_button button_npc;
    public Animator animator;
    public Text text_difficulty, text_max;

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);
        Refresh_UI();
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    void Refresh_UI()
    {
        if (player.ins.dimension.portal_unlocked)
        {
            unblock_button();
            if (!player.ins.dimension.dimension_door_active)
            {
                deactivate_door();
            }
            else
                activate_door();
        }
        else
        {
            block_button();
            deactivate_door();
        }
    }

    void deactivate_door()
    {
        text_difficulty.gameObject.SetActive(false);
        text_max.gameObject.SetActive(false);
        animator.SetBool("isOn", false);
    }

    void activate_door()
    {
        text_difficulty.gameObject.SetActive(true);
        if(player.ins.dimension.current_dimension_difficulty==player_dimension.MAX_DIFFICULTY) 
        {
            text_max.gameObject.SetActive(true);
        }
        else
        {
            text_max.gameObject.SetActive(false);
        }
        text_difficulty.text = player.ins.dimension.current_dimension_difficulty.ToString();
        animator.SetBool("isOn", true);
    }

    void block_button()
    {
        button_portal.interactable = false;
        button_npc.interactable = false;
    }

    void unblock_button()
    {
        button_portal.interactable = true;
        button_npc.interactable = true;
    }


    public void OnClick_Alex()
    {
        ui.ins.window.Open("win_parallel");
    }
    public void OnClick_portal()
    {
        // A closed door asks for confirmation and runs open_portal on continue; an open door is
        // entered directly.
        if (player.ins.dimension.portal_unlocked)
        {
            if (!player.ins.dimension.dimension_door_active)
            {
                ui.ins.warning.Add("warning_dimension_open", "continue", "cancel", new System.Action(player.ins.dimension.open_portal));
                // This refresh runs as soon as the warning is queued, before the player makes any
                // choice.
                Refresher.UI.Invoke();
            }
            else
            {
                player.ins.dimension.enter_portal();
            }
        }
    }
}
