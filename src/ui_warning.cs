/*
 * Queues confirmation dialogs and shows only the head of the queue in one panel. Add opens the
 * panel only when the queue was empty, and closing removes the head and shows the next one. Yes
 * reads the head's action before closing and runs it afterward, so an action that adds a dialog
 * places it behind any already waiting. An empty no label hides the no button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 확인 창 : 글과 예/아니오 버튼. 예를 누르면 받은 일을 한다. 여러 개면 차례대로.
public class ui_warning : MonoBehaviour
{
    public GameObject panel_warning;
    public Text text_info;
    public Button button_yes;
    public Button button_no;
    public Text text_yes;
    public Text text_no;

    class Warning
    {
        public string text;
        public string yes;
        public string no;
        public Action action;
    }

    List<Warning> list = new List<Warning>();

    public bool isOpened
    {
        // The panel counts as open whenever any dialog is queued, including ones not yet shown.
        get { return list.Count > 0; }
    }

    void Awake()
    {
        button_yes.onClick.AddListener(Click_Yes);
        button_no.onClick.AddListener(Click_No);
        panel_warning.SetActive(false);
    }

    public void Add(string key, string yes, string no, Action action, params object[] args)
    {
        Warning warning = new Warning();
        warning.text = stringFormat.get_language(key, args);
        warning.yes = yes;
        warning.no = no;
        warning.action = action;

        list.Add(warning);
        // Only the first queued dialog opens the panel; later ones wait until Close reaches them.
        if (list.Count == 1) Open();
    }

    // 아니오 버튼이 없는 창 (예 하나만)
    public void Add(string key, string yes, Action action, params object[] args)
    {
        Add(key, yes, string.Empty, action, args);
    }

    void Open()
    {
        Warning warning = list[0];

        panel_warning.SetActive(true);
        text_info.text = warning.text;
        // Button labels are language keys looked up here, while the message was already translated
        // in Add.
        text_yes.text = stringFormat.get_language(warning.yes);

        bool hasNo = !string.IsNullOrEmpty(warning.no);
        button_no.gameObject.SetActive(hasNo);
        text_no.text = hasNo ? stringFormat.get_language(warning.no) : string.Empty;

        if (hasNo) Debug.Log(string.Format("[warning] {0} [{1} / {2}]", warning.text, text_yes.text, text_no.text));
        else Debug.Log(string.Format("[warning] {0} [{1}]", warning.text, text_yes.text));
    }

    // 지금 창을 닫고 다음 창을 연다
    public void Close()
    {
        if (list.Count == 0) return;

        list.RemoveAt(0);
        if (list.Count > 0) Open();
        else panel_warning.SetActive(false);
    }

    // 예 : 창을 닫고 일을 한다 (그 일이 새 창을 열 수도 있다)
    public void Click_Yes()
    {
        if (list.Count == 0) return;

        // The action is read before Close removes the entry it belongs to.
        Action action = list[0].action;
        Close();

        if (action != null) action();
    }

    // 아니오 : 창만 닫는다
    public void Click_No()
    {
        if (list.Count == 0) return;

        Close();
    }
}
