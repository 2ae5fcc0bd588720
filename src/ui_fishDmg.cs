/*
 * Spawns a damage number under this object, formatted with bigNum_toString. It rises 60 units and
 * fades out over 0.8 seconds, then is destroyed. Critical hits double the font size and turn
 * yellow. Nothing appears when the damage setting is off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// 물고기에게 준 피해 숫자 : 떠오르며 사라진다 (치명타는 크고 노랗게)
// 설정의 damage 가 꺼져 있으면 보이지 않는다
public class ui_fishDmg : MonoBehaviour
{
    const float TIME_SHOW = 0.8f;
    const float RISE = 60f;

    public void Play(double dmg, bool isCrit)
    {
        if (!addon.ins.setting.damage) return;

        GameObject obj = new GameObject("dmg", typeof(Text));
        obj.transform.SetParent(transform, false);

        Text text = obj.GetComponent<Text>();
        text.text = stringFormat.bigNum_toString(dmg);
        if (isCrit)
        {
            text.fontSize *= 2;
            text.color = Color.yellow;
        }

        StartCoroutine(IE_Play(text));
    }

    IEnumerator IE_Play(Text text)
    {
        Vector3 pos_start = text.transform.localPosition;
        Color color = text.color;
        float time = 0;
        while (time < TIME_SHOW)
        {
            // rate runs from 0 toward 1 and drives both the rise and the alpha, which is 1 - rate.
            float rate = time / TIME_SHOW;
            text.transform.localPosition = pos_start + Vector3.up * RISE * rate;
            color.a = 1 - rate;
            text.color = color;
            yield return null;
            time += Time.deltaTime;
        }
        Destroy(text.gameObject);
    }
}
