/*
 * Shows the level climb of the infinite fish, animating the level number from a starting level to
 * a target and listing the level rewards of the fish_infinite_000 entry as pooled cells. Each
 * reward cell reads lv_origin and lv_now: cells at or below lv_origin start marked done, and cells
 * that lv_now reaches during the climb mark themselves done in their own Update.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ui_popup_infinite : MonoBehaviour
{
    public Text text_lv;

    public SimplePool<data_fish_infinite_element.LvRewardPair> pool;
    public Transform pool_parent;
    public GameObject pool_prefab;

    private int lv_target = 0;
    private IEnumerator cor = null;

    private void Awake()
    {
        pool = new SimplePool<data_fish_infinite_element.LvRewardPair>(
            pool_prefab,
            pool_parent,
            false);

        pool.Use_withList((data.ins.fish.dic["fish_infinite_000"] as data_fish_infinite_element).reward_list);

    }

    public int lv_origin{ get; private set; }
    public void Open(int lv_origin, int lv_target)
    {
        this.lv_origin = lv_origin;

        gameObject.SetActive(true);

        // lv_origin is assigned before the cells are rebuilt, because each cell reads it in
        // Instantiate to decide its starting done state.
        pool.Destroy_All();
        pool.Use_withList((data.ins.fish.dic["fish_infinite_000"] as data_fish_infinite_element).reward_list);

        if (cor != null)
        {
            StopCoroutine(cor);
            cor = null;
        }


        lv_now = lv_origin;
        // No climb is needed when the target is not above the origin; the level is shown directly
        // and the target is pinned to it.
        if(lv_target <= lv_now)
        {
            this.lv_target = lv_now;
            text_lv.text = lv_now.ToString();
        }
        else
        {
            this.lv_target = lv_target;
            cor = IE_Play();
            StartCoroutine(cor);
        }        
    }

    public int lv_now
    {
        get;
        private set;
    }
    IEnumerator IE_Play()
    {
        Debug.Log("Now : " + lv_now + ", Target : " + lv_target);

        float lv_now_float = lv_now;
        while (lv_now<lv_target)
        {
            yield return null;

            // Covers 3·deltaTime of the remaining gap each frame, an easing that slows near the
            // target, and snaps once within 0.1 so the loop can end. Example: from 10 to 20 at 60
            // fps, the first frame adds 10·0.05 = 0.5, giving 10.5, shown as 10.
            lv_now_float = Mathf.Lerp(lv_now_float, lv_target, Time.deltaTime * 3);
            if(lv_target - lv_now_float <= 0.1f)
            {
                lv_now_float = lv_target;
            }

            // Truncation means the shown level only equals lv_target after the snap.
            lv_now = (int)lv_now_float;

            text_lv.text = lv_now.ToString();

            Debug.Log("Lv_Now_Float : " + lv_now_float);
        }
    }
}
