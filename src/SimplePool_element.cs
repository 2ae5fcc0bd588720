using UnityEngine;

// SimplePool 의 셀 : Data 를 받으면 Instantiate() 로 자기를 그린다
public class SimplePool_element<T> : MonoBehaviour
{
    public T Data { get; private set; }
    public bool isUsing { get; private set; }

    public void Set_Use(T data)
    {
        Data = data;
        isUsing = true;
        // Activated before Instantiate so overrides can start coroutines.
        gameObject.SetActive(true);
        Instantiate();
    }

    // 데이터를 받았을 때 (셀마다 다시 씀)
    public virtual void Instantiate()
    {
    }

    // 풀로 돌아간다 (숨김)
    public void Destroy()
    {
        isUsing = false;
        gameObject.SetActive(false);
    }
}
