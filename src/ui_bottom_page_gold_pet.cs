/*
 * Shows the pet panel once the pet is activated, with its level, an experience bar and a damage
 * bonus text. Before activation only the disabled panel shows. The page redraws on each UI
 * broadcast.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_gold_pet : MonoBehaviour
{
    public GameObject panel_active;
    public GameObject panel_disabled;

    [Space]
    public Text text_pet_lv;
    public Text text_pet_info;
    public Image img_exp;

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);

        if (player.isLoaded) { Refresh_UI(); }
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    private void Refresh_UI()
    {

        if (player.ins.pet.isActivated)
        {
            panel_active.SetActive(true);
            panel_disabled.SetActive(false);

            text_pet_lv.text = $"<quad class=\"lv\"> {player.ins.pet.lv}";

            // At or past the current level cap from overLv_max_now, the bar is pinned full instead
            // of showing exp against exp_need.
            if ((int)player.ins.pet.lv >= player.ins.status.overLv_max_now())
            {
                img_exp.fillAmount = 1;
            }

            else
            {
                // exp is cast to float first, so 40 of 80 fills 0.5. Clamp01 keeps any surplus at
                // a full bar.
                img_exp.fillAmount = Mathf.Clamp01((float)player.ins.pet.exp / player.ins.pet.exp_need);
            }


            // dps_mult is a multiplier, so the bonus shown is (mult − 1) × 100; 1.25 shows 25.
            text_pet_info.text = stringFormat.get_language("info_pet", (player.ins.pet.dps_mult - 1f) * 100f);
        }

        else
        {
            panel_active.SetActive(false);
            panel_disabled.SetActive(true);
        }
    }
}
