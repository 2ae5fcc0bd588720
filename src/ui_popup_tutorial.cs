/*
 * Shows a tutorial built from a prefab whose child objects are its pages, with a localized title,
 * one localized text per page and before/next/close buttons. Open instantiates the prefab for a
 * code under Content, replacing the previous one, and shows page 0; Open_Rank_Reached instead
 * turns a rank into queued tutorials. Close and a missing prefab both hand control back to the
 * popup queue through Next.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Candlelight.UI;
public class ui_popup_tutorial : MonoBehaviour
{
    public Transform Content;
    private GameObject prefab;
    private List<GameObject> prefab_pages;

    private string code;
    private int page_now = 0;
    private int page_cnt = 0;
    public Button button_before;
    public GameObject button_next;
    public GameObject button_close;
    public HyperText text_title;
    public HyperText text_info;

    public Animator anim_prefab;
    public Animator anim_text;

    /// <summary>
    /// Pops itself first, then pushes the rank's tutorials in reverse so the queue, which shows its
    /// newest entry first, opens them in list order. Example: tutorials A, B, C are pushed as C, B,
    /// A, and A appears first.
    /// </summary>
    public void Open_Rank_Reached(int reached_rank)
    {
        List<data_tutorial_element> els = data.ins.tutorial.Get_Reached_Rank_Tutorial(reached_rank);
        // With no tutorials for the rank, this entry is simply popped.
        if(els.Count == 0)
        {
            ui.ins.popup.Next();
        }
        else
        {
            ui.ins.popup.Next();
            els.Reverse();
            foreach(var el in els)
            {
                ui.ins.popup.Add_tutorial(el.name);
            }
        }
    }

    public void Open(string code)
    {
        gameObject.SetActive(true);
        this.code = code;


        GameObject g = data.ins.tutorial.Get_Dic(code);

        // An unknown code ends this popup straight away.
        if (g == null)
        {
            ui.ins.popup.Next();
            return;
        }


        // The previous tutorial's instance is destroyed so only one sits under Content.
        if (prefab != null) Destroy(prefab.gameObject);
        prefab = GameObject.Instantiate(g);
        prefab.transform.SetParent(Content, false);
        prefab.transform.localPosition = Vector3.zero;

        prefab_pages = new List<GameObject>();
        // Each direct child of the prefab is a page, in hierarchy order, and page_cnt is their
        // number.
        foreach(Transform t in prefab.transform)
        {
            prefab_pages.Add(t.gameObject);
        }


        page_cnt = prefab_pages.Count;
        text_title.text = stringFormat.get_language(code);
        Open_Page(0);
    }

    private void Open_Page(int no)
    {
        // Clamping keeps before/next clicks at the ends on the first or last page; the animations
        // still replay.
        no = Mathf.Clamp(no, 0, page_cnt - 1);

        // The page text key is the code, an underscore and the three-digit page index, so the
        // third page uses <code>_002.
        text_info.text = stringFormat.get_language(string.Format("{0}_{1:000}",code, no));
        // On the last page the next button is swapped for the close button.
        button_next.SetActive(no < page_cnt - 1);
        button_close.SetActive(no >= page_cnt - 1);

        button_before.interactable = no > 0;

        anim_prefab.SetTrigger("play");
        anim_text.SetTrigger("play");

        for (int i = 0; i < page_cnt; i++)
        {
            prefab_pages[i].SetActive(i == no);
        }

        page_now = no;

    }

    public void Next()
    {
        Open_Page(page_now + 1);
    }

    public void Before()
    {
        Open_Page(page_now - 1);
    }

    public void Close()
    {
        ui.ins.popup.Next();
    }
}
