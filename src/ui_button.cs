using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// 버튼 : 누르면 OnClick. interactable 이 아니면 눌리지 않는다.
public class ui_button : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent OnClick = new UnityEvent();

    public bool interactable = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        Click();
    }

    // 플레이어가 누름
    public void Click()
    {
        if (!interactable) return;
        OnClick.Invoke();
    }
}
