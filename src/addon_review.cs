using UnityEngine;

// 리뷰 : 스토어의 게임 페이지를 연다
public class addon_review : MonoBehaviour
{
    /// <summary>
    /// Opens the store page; nothing is shown inside the app.
    /// </summary>
    public void Show()
    {
        addon.ins.url.Open_Market();
    }
}
