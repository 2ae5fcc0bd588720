using UnityEngine;

// 아래 탭 : 누른 페이지를 열고 (다시 누르면 닫고), 한 번에 하나만
public class ui_global_tab : MonoBehaviour
{
    public GameObject[] pages;

    // 열린 페이지 번호 (없으면 -1)
    public int page_opened { get; private set; }

    void Awake()
    {
        Close_All();
    }

    public void Open(int no)
    {
        // Tapping the open page closes all pages, with no sound.
        if (page_opened == no)
        {
            Close_All();
            return;
        }

        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == no);
        }
        // An out-of-range no hides every page but is still recorded.
        page_opened = no;

        sound.ins.Play_Sfx("sfx_paper_pos");
    }

    public void Close_All()
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(false);
        }
        page_opened = -1;
    }
}
