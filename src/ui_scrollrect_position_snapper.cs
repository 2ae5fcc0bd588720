/*
 * While the popup's layer-0 state has not finished its first play, or a transition is running,
 * pins the scroll view at normalized position 1 on each enabled axis: the top vertically, the
 * right end horizontally.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_scrollrect_position_snapper : MonoBehaviour {

    public ScrollRect scrollRect;
    public Animator popup_animator;

	void Update ()
    {
        if (popup_animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1 || popup_animator.IsInTransition(0))
        {
            if (scrollRect.vertical)
            {
                scrollRect.verticalNormalizedPosition = 1;
            }
            if (scrollRect.horizontal)
            {
                scrollRect.horizontalNormalizedPosition = 1;
            }
        }
    }
}
