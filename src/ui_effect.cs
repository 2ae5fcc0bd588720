/*
 * Flies a new Image showing an item, skin, relic or currency icon from where it was gained to the
 * matching UI anchor, then destroys it. The typed overloads convert a world start point to screen
 * space with the game camera. They all pass to the Sprite overload, which does nothing when the
 * item_effect setting is off. Relic and currency calls with a count of zero or less show nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// 얻은 것 효과 : 아이콘이 얻은 자리에서 그것이 쌓이는 UI (가방, 스킨, 유물, 화폐) 로 날아간다
// 설정의 item_effect 가 꺼져 있으면 보이지 않는다
public class ui_effect : MonoBehaviour
{
    public Transform pos_item;
    public Transform pos_skin;
    public Transform pos_relic;
    public Transform pos_currency;

    const float TIME_MOVE = 0.6f;

    // 월드 위치는 게임 카메라로 화면 위치로 바꾼다
    Vector3 To_UI(Vector3 pos, bool isWorldPos)
    {
        if (isWorldPos) return cam.ins.game.myCam.WorldToScreenPoint(pos);
        return pos;
    }

    public void Play(data_item_element item, Vector3 pos_start, bool isWorldPos)
    {
        Play(item.icon, To_UI(pos_start, isWorldPos), pos_item.position);
    }

    public void Play(data_skin_element skin, Vector3 pos_start, bool isWorldPos)
    {
        Play(skin.icon, To_UI(pos_start, isWorldPos), pos_skin.position);
    }

    public void Play(data_relic_element relic, int num, Vector3 pos_start, bool isWorldPos)
    {
        if (num <= 0) return;
        Play(relic.icon, To_UI(pos_start, isWorldPos), pos_relic.position);
    }

    public void Play(data_currency_element currency, double num, Vector3 pos_start, bool isWorldPos = false)
    {
        if (num <= 0) return;
        Play(currency.icon, To_UI(pos_start, isWorldPos), pos_currency.position);
    }

    public void Play(Sprite sprite, Vector3 pos_start, Vector3 pos_end)
    {
        if (!addon.ins.setting.item_effect) return;

        GameObject obj = new GameObject("effect", typeof(Image));
        // Passing false keeps the new object's local transform values under this parent rather
        // than preserving its world placement.
        obj.transform.SetParent(transform, false);
        obj.GetComponent<Image>().sprite = sprite;

        StartCoroutine(IE_Move(obj.transform, pos_start, pos_end));
    }

    IEnumerator IE_Move(Transform target, Vector3 pos_start, Vector3 pos_end)
    {
        float time = 0;
        // Moves linearly over 0.6 seconds. The last frame lands near the end point, not exactly on
        // it, before the object is destroyed.
        while (time < TIME_MOVE)
        {
            target.position = Vector3.Lerp(pos_start, pos_end, time / TIME_MOVE);
            yield return null;
            time += Time.deltaTime;
        }
        Destroy(target.gameObject);
    }
}
