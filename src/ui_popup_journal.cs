/*
 * Shows a journal quest as a titled text split into pages, with prev and next buttons to move
 * between them. Open stores the quest and state and resets to the first page. Refresh_UI, also run
 * whenever Refresher.UI fires while the panel is enabled, re-reads the localized texts and redraws
 * the current page, so a refresh keeps the page index. Pages come from splitting the localized
 * description on the {np} marker.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;
using Ricimi;
using UnityEngine;
using UnityEngine.UI;

public class ui_popup_journal : MonoBehaviour
{
    public Text text_title;
    public Text text_contents;
    public Button prev;
    public Button next;
    public Image img_new;

    

    private data_quest_element journal_quest;
    private ui_popup.State state;
    private int total_page;
    private int current_page;

    private string title_string = "";
    private string[] paged_content_strings = null;

    /// <summary>
    /// Listening only while enabled keeps hidden journal panels from redrawing.
    /// </summary>
    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }


    public void Open(data_quest_element journal_quest, ui_popup.State state)
    {
        MyDebug.print(journal_quest.name);

        gameObject.SetActive(true);

        this.journal_quest = journal_quest;
        this.state = state;
        this.current_page = 0;

        Refresh_UI();
    }

    private void Refresh_UI()
    {
        // Refreshes that arrive before any Open are ignored.
        if (journal_quest == null) return;

        init_texts();
        refresh_page();
        
        img_new.gameObject.SetActive(state == ui_popup.State.isNew);
    }

    void init_texts()
    {
        title_string = stringFormat.get_language(journal_quest.name);
        string content_string = stringFormat.get_language("info_" + journal_quest.name);
        // Text without a marker gives one page, and an empty text also gives one empty page, since
        // Split returns a single element.
        paged_content_strings = content_string.Split(new string[] { "{np}" }, System.StringSplitOptions.None);
        total_page = paged_content_strings.Length;
    }

    private void refresh_page()
    {
        setup_title();
        setup_current_page();
        setup_arrow_button_state();

    }

    private void setup_title()
    {
        text_title.text = title_string;
    }

    private void setup_current_page()
    {
        text_contents.text = paged_content_strings[current_page];
    }

    /// <summary>
    /// The arrows are disabled at the ends; on a one-page journal both are off, since page 0 is
    /// also the last page.
    /// </summary>
    private void setup_arrow_button_state()
    {
        if (prev == null) return;
        if (next == null) return;
        
        if (current_page == 0)
            prev.interactable = false;
        else
            prev.interactable = true;

        if (current_page == (total_page - 1))
            next.interactable = false;
        else
            next.interactable = true;
    }

    /// <summary>
    /// Prev and Next clamp the index to 0..total_page-1, so extra clicks at an end only redraw the
    /// same page.
    /// </summary>
    public void Prev()
    {
        current_page--;
        current_page = (current_page < 0) ? 0 : current_page;
        refresh_page();
    }

    public void Next()
    {
        current_page++;
        current_page = (current_page >= total_page) ? (total_page - 1) : current_page;
        refresh_page();
    }


    public void Click_Godmod()
    {
        godmod.ins.Quest_Dond(journal_quest);
    }

}
