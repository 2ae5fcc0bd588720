/*
 * Lists the skins of one type in a pooled grid, with one tab button per type and a total line.
 * Set_Type switches the type and refuses locked types with an alert. Refresh_UI redraws the tabs,
 * cells and total, and also runs on Refresher.UI broadcasts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_skin : ui_win_base {
    public List<Button> buttons = new List<Button>();
    public Text text_info;

    SimplePool<data_skin_element> pool;

    public GameObject cell_prefab;
    public Transform cell_parent;

    public CanvasGroup cell_parent_canvas;

    data_skin.Type type;

    /// <summary>
    /// The pool is built in Awake, which Unity runs before OnEnable, so it exists for the first
    /// refresh.
    /// </summary>
    private void Awake () {
        pool = new SimplePool<data_skin_element>(cell_prefab, cell_parent);
    }

    void OnEnable () {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            // Re-checks the remembered type and refreshes through Set_Type, then refreshes again
            // directly; if the type is locked, only the second refresh runs.
            Set_Type(type);
            Refresh_UI();
        }
    }
    private void OnDisable () {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    /// <summary>
    /// This int overload lets a UI event pass the enum value as a number.
    /// </summary>
    public void Set_Type (int num) {
        Set_Type((data_skin.Type)num);
    }

    public void Set_Type (data_skin.Type type) {
        if (!player.ins.skin.Get_Stat(type).canUse()) {
            ui.ins.alert.alert("alert_skin_notyet");
            return;
        }
        this.type = type;
        sound.ins.Play_Sfx("sfx_paper_pos");
        Refresh_UI();
    }

    void Refresh_UI () {
        int type_index = (int)type;
        // Tab button i stands for type value i, and the current type's tab is disabled. Tabs of
        // locked types fade to 0.1 alpha and stop taking input when they carry a CanvasGroup.
        for (int i = 0, max = buttons.Count; i < max; i++) {
            buttons[i].interactable = type_index != i;

            CanvasGroup group = buttons[i].GetComponent<CanvasGroup>();
            if (group != null) {
                if (player.ins.skin.Get_Stat((data_skin.Type)i).canUse()) {
                    group.alpha = 1;
                    group.interactable = true;
                } else {
                    group.alpha = 0.1f;
                    group.interactable = false;

                }
            }
        }

        // Owned skins come first, because sorting a bool in descending order puts true first; ties
        // are then sorted by name.
        List<data_skin_element> list = data.ins.skin.list.Where(el => el.type == type).OrderByDescending(el => player.ins.skin.dic[type].Contains(el)).ThenBy(el => el.name).ToList();

        pool.Use_withList(list);

        text_info.text = stringFormat.get_language("total") + " : ";

        text_info.text += player.ins.skin.Get_Stat(type).multSum_toString();
    }

    Coroutine cor;

    void Refresh_Parent () {
        if (cor != null) {
            StopCoroutine(cor);
        }
        cor = StartCoroutine(IE_Refresh_Parent());
    }

    IEnumerator IE_Refresh_Parent () {
        cell_parent_canvas.alpha = 0;

        yield return new WaitForSeconds(0.1f);

        while (cell_parent_canvas.alpha < 1) {
            yield return null;
            cell_parent_canvas.alpha += Time.deltaTime * 3;
        }
    }
}
