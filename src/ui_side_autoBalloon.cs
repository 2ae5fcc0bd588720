/*
 * Shows the auto-balloon panel only when the balloon relic's level is above zero. Each frame it
 * fills the image with the auto cooldown value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_autoBalloon : MonoBehaviour
{
    public GameObject panel;
    public Image img_fill;
    public data_relic_element relic_balloon;
    public Animator anim;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh);
    }

    private void Update()
    {
        if (!player.isLoaded) return;
        img_fill.fillAmount = game.ins.balloon.cooltime_auto;
    }

    private void Refresh()
    {
        panel.SetActive(player.ins.relic.Get_element(relic_balloon).lv > 0);
        // Calling Update directly makes the fill current right after a refresh.
        Update();
    }

    public void On_Activated()
    {
        anim.SetTrigger("play");
    }
}
