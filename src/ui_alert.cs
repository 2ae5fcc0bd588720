using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 알림 한 줄 : 차례대로 잠깐씩 보여준다.
// 급한 알림 (isImportant) 은 지금 것을 끊고 바로, 나머지는 줄을 서서. pause 동안은 기다린다.
public class ui_alert : MonoBehaviour
{
    public Text text_alert;

    // 미니게임 중 등 : 알림을 잠시 멈춘다 (쌓인 것은 풀리면 나온다)
    public bool pause;

    const float TIME_DEFAULT = 2f;

    class Line
    {
        public string text;
        public float time;
    }

    List<Line> list = new List<Line>();
    Line now;
    float time_left;

    void Awake()
    {
        text_alert.gameObject.SetActive(false);
    }

    /// <summary>
    /// Two-second line, important by default, unlike the timed overload.
    /// </summary>
    public void alert(string key, bool isImportant = true, params object[] args)
    {
        Add(key, TIME_DEFAULT, isImportant, args);
    }

    // 팁 등 : 보여줄 시간 (초) 을 준다
    public void alert(string key, float time, bool isImportant = false, params object[] args)
    {
        Add(key, time, isImportant, args);
    }

    void Add(string key, float time, bool isImportant, object[] args)
    {
        Line line = new Line();
        line.text = stringFormat.get_language(key, args);
        line.time = time;

        // 같은 글이 이미 보이거나 기다리면 또 넣지 않는다
        if ((now != null && now.text == line.text) || list.Exists(l => l.text == line.text)) return;

        if (isImportant)
        {
            list.Insert(0, line);
            // The line on screen is dropped, not requeued, and the important one shows next.
            now = null;
        }
        else
        {
            list.Add(line);
        }

        if (now == null) Next();
    }

    void Next()
    {
        // While paused the text hides and lines wait. Update resumes once pause clears.
        now = null;
        if (pause || list.Count == 0)
        {
            text_alert.gameObject.SetActive(false);
            return;
        }

        now = list[0];
        list.RemoveAt(0);
        time_left = now.time;

        text_alert.gameObject.SetActive(true);
        text_alert.text = now.text;
        Debug.Log("[alert] " + now.text);
    }

    void Update()
    {
        if (now == null)
        {
            if (!pause && list.Count > 0) Next();
            return;
        }

        time_left -= Time.deltaTime;
        if (time_left <= 0) Next();
    }
}
