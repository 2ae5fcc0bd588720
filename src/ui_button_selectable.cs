using UnityEngine;

// 선택 표시가 있는 버튼 (예 : 받은 보상에 표시)
public class ui_button_selectable : ui_button
{
    public GameObject obj_selected;

    /// <summary>
    /// State lives in obj_selected's active flag, with no separate field.
    /// </summary>
    public bool selected
    {
        get { return obj_selected.activeSelf; }
        set { obj_selected.SetActive(value); }
    }
}
