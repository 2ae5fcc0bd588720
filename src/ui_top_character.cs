/*
 * Shows the player's rank in the top bar and, only in a parallel dimension, a marker with its
 * difficulty. A new icon shows when a quest group is completed or a record reward is claimable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_top_character : MonoBehaviour
{
    public Text text_rank;
    public Image img_parallel;
    public Text text_parallel;
    public Image img_new;

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) Refresh_UI();
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    private void Refresh_UI()
    {
        text_rank.text = player.ins.character.rank.ToString();
        bool isParallel = player.ins.dimension.dimension_state == player_dimension.Dimension_State.Parallel;
        img_parallel.gameObject.SetActive(isParallel);
        text_parallel.gameObject.SetActive(isParallel);
        // The difficulty text is only rewritten while it is visible.
        if (isParallel) text_parallel.text = player.ins.dimension.current_dimension_difficulty.ToString();
        img_new.gameObject.SetActive(player.ins.quest_group.Has_completedGroup() || player.ins.record.Has_Can_reward);
    }
}
