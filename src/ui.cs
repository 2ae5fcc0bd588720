/*
 * Holds the single scene-wide UI root, its animator and references to each UI sub-panel, and
 * offers static shortcuts that forward effect and fish-damage requests to those panels through
 * that instance. Awake marks the animator as not loaded; Initialized later sets loaded and clears
 * started.
 */
using UnityEngine;

public class ui : MonoBehaviour
{
    public static ui ins;

    public Animator myAnim;

    public ui_global_tab tab_bottom;
    public ui_center center;
    public ui_win window;
    public ui_popup popup;
    public ui_alert alert;
    public ui_effect effect;
    public ui_fishDmg fishDmg;
    public ui_loading loading;
    public ui_warning warning;

    void Awake()
    {
        // The first instance becomes ins; a later one removes only this component, and the static
        // helpers keep using the first.
        if (ins == null) ins = this;
        else Destroy(this);

        myAnim.SetBool("loaded", false);
    }


    //started after loaded
    public void Initialized()
    {
        myAnim.SetBool("loaded", true);
        myAnim.SetBool("started", false);
    }

    //effect
    public static void Effect(data_item_element item, Vector3 pos_start, bool isWorldPos)
    {
        ins.effect.Play(item, pos_start, isWorldPos);
    }
    public static void Effect(data_skin_element skin, Vector3 pos_start, bool isWorldPos)
    {
        ins.effect.Play(skin, pos_start, isWorldPos);
    }
    public static void Effect(data_relic_element relic, int num, Vector3 pos_start, bool isWorldPos)
    {
        ins.effect.Play(relic, num, pos_start, isWorldPos);
    }
    public static void Effect(data_currency_element currency, double num, Vector3 pos_start, bool isWorldPos)
    {
        ins.effect.Play(currency, num, pos_start, isWorldPos);
    }
    public static void FishDmg(double dmg, bool isCrit)
    {
        ins.fishDmg.Play(dmg, isCrit);
    }
}
