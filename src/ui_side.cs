/*
 * Fades the side panel group toward full or zero opacity. It blocks input while hidden and hides
 * during a fight and after it ends.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ui_side : MonoBehaviour
{
    public CanvasGroup side_group;
    private float target;

    private void Update()
    {
        if (!player.isLoaded) return;

        bool isOn = this.isOn;

        if (isOn) target = 1;
        else target = 0;
        // The Lerp factor of deltaTime*5 is about 0.083 at 60 fps, so alpha closes that share of
        // the gap each frame.
        if (side_group.alpha != target) side_group.alpha = Mathf.Lerp(side_group.alpha, target, Time.deltaTime * 5);
        side_group.blocksRaycasts = isOn;
    }

    public bool isOn
    {
        get
        {
            if (game.ins.state_now == game.state.fight) return false;
            if (game.ins.state_now == game.state.fightDone) return false;
            return true;
        }
    }
}
