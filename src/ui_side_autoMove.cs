/*
 * Shows a locked or unlocked look based on the move mastery level, and an off or playing look
 * based on the auto-move state. A click alerts, stops the current route or opens the auto-move
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_autoMove : MonoBehaviour
{
    public GameObject myParticle;
    public GameObject obj_activated;
    public GameObject obj_disactivated;
    public GameObject win_autoMove;
    public Image img_type;
    public Sprite sprite_off;
    public Sprite sprite_play;

    /// <summary>
    /// Cached by Refresh_UI, so OnClick sees the state as of the last refresh.
    /// </summary>
    private bool isPlaying;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }


    private void Refresh_UI()
    {
        bool isLearned = player.ins.mastery.dic["mastery_move"] > 0;
        obj_activated.SetActive(isLearned);
        obj_disactivated.SetActive(!isLearned);

        isPlaying = game.ins.automove.state_now != game_automove.State.off;
        myParticle.SetActive(isPlaying);
        if (!isPlaying) img_type.sprite = sprite_off;
        else img_type.sprite = sprite_play;
    }

    public void OnClick()
    {
        if (player.ins.mastery.dic["mastery_move"] <= 0) ui.ins.alert.alert("alert_mastery_move", true);
        else if (isPlaying) player.ins.ship.UnSet_Place();
        else win_autoMove.SetActive(true);
    }
}
