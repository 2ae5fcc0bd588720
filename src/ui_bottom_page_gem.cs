/*
 * Lists every relic entry through pooled cells built from cell_prefab under cell_parent. The pool
 * is created in Awake, which Unity runs before OnEnable, so it exists before the first refresh.
 * While the page is enabled, each UI broadcast rebinds the pool to data.ins.relic.list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_gem : MonoBehaviour
{
    public GameObject cell_prefab;
    public Transform cell_parent;
    public SimplePool<data_relic_element> pool;

    public data_place_element place_special_003;

    #region UNITY
    void Awake()
    {
        pool = new SimplePool<data_relic_element>(cell_prefab, cell_parent, false);
    }

    void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);

        if (player.isLoaded) { Refresh_UI(); }
    }

    void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }
    #endregion

    private void Refresh_UI()
    {
        pool.Use_withList(data.ins.relic.list);
    }
}
