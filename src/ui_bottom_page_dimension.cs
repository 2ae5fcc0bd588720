/*
 * Lists every enhance entry through pooled cells built from cell_prefab under cell_parent. Unity
 * runs Awake before OnEnable, so the pool exists before the first refresh. Each UI broadcast
 * rebinds the pool to data.ins.enhance.list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_dimension : MonoBehaviour
{
    public GameObject cell_prefab;
    public Transform cell_parent;
    public SimplePool<data_enhance_element> pool;

    #region UNITY
    void Awake()
    {
        pool = new SimplePool<data_enhance_element>(cell_prefab, cell_parent, false);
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
        pool.Use_withList(data.ins.enhance.list);
    }
}
