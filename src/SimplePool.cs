using System.Collections.Generic;
using UnityEngine;

// 셀 풀 : prefab 을 parent 밑에 만들어 두고, 데이터를 주면 쉬고 있는 셀을 꺼내 쓴다
public class SimplePool<T>
{
    GameObject prefab;
    Transform parent;
    bool worldPositionStays;

    List<SimplePool_element<T>> elements = new List<SimplePool_element<T>>();

    public SimplePool(GameObject prefab, Transform parent, bool worldPositionStays = false)
    {
        this.prefab = prefab;
        this.parent = parent;
        this.worldPositionStays = worldPositionStays;
    }

    SimplePool_element<T> Create()
    {
        GameObject obj = Object.Instantiate(prefab, parent, worldPositionStays);
        // The prefab must carry a SimplePool_element<T>; otherwise null is stored and the first
        // use throws.
        SimplePool_element<T> element = obj.GetComponent<SimplePool_element<T>>();
        elements.Add(element);
        return element;
    }

    // 쉬고 있는 셀 하나에 data 를 준다 (없으면 새로 만든다)
    public SimplePool_element<T> Add_Use(T data)
    {
        SimplePool_element<T> element = null;
        // Reuses the first idle cell in creation order; the pool never shrinks.
        foreach (SimplePool_element<T> el in elements)
        {
            if (!el.isUsing)
            {
                element = el;
                break;
            }
        }
        if (element == null) element = Create();

        element.Set_Use(data);
        return element;
    }

    // 리스트 순서대로 셀을 채우고, 남는 셀은 쉬게 한다
    public void Use_withList(IEnumerable<T> list)
    {
        int i = 0;
        foreach (T data in list)
        {
            // Cells are created one at a time as the list outgrows the pool.
            if (i >= elements.Count) Create();
            elements[i].Set_Use(data);
            i++;
        }

        // Five cells and a list of three: cells 3 and 4 go idle.
        for (int max = elements.Count; i < max; i++)
        {
            elements[i].Destroy();
        }
    }

    // 모든 셀을 쉬게 한다
    public void Destroy_All()
    {
        foreach (SimplePool_element<T> el in elements)
        {
            el.Destroy();
        }
    }
}
