/*
 * Shows the parallel dimension difficulty and a localized info line that takes the difficulty as
 * its argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_popup_parallel : MonoBehaviour
{
    public Text text_difficulty;
    public Text text_info;
    public void Open(int difficulty)
    {
        gameObject.SetActive(true);
        text_difficulty.text = difficulty.ToString();
        text_info.text = stringFormat.get_language("popup_parallel_info", difficulty);
    }
}
