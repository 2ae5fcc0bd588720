/*
 * Displays one level reward of the infinite fish: the target level, the reward skin icon and a
 * done state that dims the cell and shows a check mark. The cell compares its level with the
 * infinite popup's lv_origin when built and with its lv_now every frame, and on the first frame
 * the climb reaches it, it plays a sound and the reward effects once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_popup_infinite_reward_cell : SimplePool_element<data_fish_infinite_element.LvRewardPair>
{
    public Text text_lv;
    public Image img_skin;
    public Image img_done;
    public CanvasGroup canvasGroup;
    public AudioClip sfx_done;
    

    /// <summary>
    /// The setter drives the visuals: alpha 0.3 with the done image when true, full alpha without
    /// it when false.
    /// </summary>
    public bool isDone
    {
        get { return _isDone; }
        set
        {
            if (!value)
            {
                canvasGroup.alpha = 1;
                img_done.gameObject.SetActive(false);
            }
            else
            {
                canvasGroup.alpha = 0.3f;
                img_done.gameObject.SetActive(true);
            }

            _isDone = value;
        }
    }
    private bool _isDone = false;

    public override void Instantiate()
    {

        text_lv.text = Data.target_level.ToString();

        if (Data.reward != null)
        {
            img_skin.sprite = Data.reward.icon;
        }

        // Rewards at or below the starting level are shown done at once, so they never play the
        // reach effects.
        isDone = Data.target_level <= ui.ins.popup.infinite.lv_origin;

    }

    void Update()
    {
        // Done cells return early, so the effects play at most once per build.
        if (isDone) return;
        if (Data.target_level <= ui.ins.popup.infinite.lv_now)
        {            
            //end
            isDone = true;


            sound.ins.Play_Sfx(sfx_done);

            ui.ins.effect.Play(img_skin.sprite, img_skin.transform.position, ui.ins.effect.pos_skin.position);

            // One currency effect per reward currency entry, each starting from the skin icon's
            // position.
            for (int i = 0; i < Data.reward_currency.Count; i++)
            {
                ui.ins.effect.Play(Data.reward_currency[i].currency,
                    Data.reward_currency[i].num,
                    img_skin.transform.position);
            }
        }
    }
}
