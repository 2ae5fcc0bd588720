/*
 * Plays each cutscene once and keeps the list of those already seen, saved as names and restored
 * through the data table. Show refuses a cutscene that is null, already seen, or requested outside
 * the base dimension; it then runs IE_Show, which fades to black while lowering sfx volume, hides
 * the ad, waits, switches the camera, and instantiates the prefab. Playback ends only when
 * something invokes onCutsceneFinished. That destroys the instance, marks the cutscene as seen,
 * runs IE_Finish to restore the camera and fade back in, and calls the caller's action.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using scene;
using SimpleJSON_Ex;
using UnityEngine.UI;

public class player_cutscene : MonoBehaviour
{
    void Awake()
    {
        Refresher.Save.AddListener(Save);
        Refresher.Load.AddListener(Load);
    }
    public List<data_cutscene_element> list { get; private set; }
    public void Load()
    {
        this.list = new List<data_cutscene_element>();
        // Names that Get_element cannot resolve are skipped.
        if(player.ins.json["cutscene"]!=null)
        {
            var count = player.ins.json["cutscene"].Count;
            for (int i = 0; i < count; i++)
            {
                var cutscene = data.ins.cutscene.Get_element(player.ins.json["cutscene"][i].Value, false);
                if(cutscene!=null)
                    this.list.Add(cutscene);
            }
        }
    }
    public void Save()
    {
        // With an empty list, the "cutscene" node is left as it was loaded.
        if(this.list.Count > 0)
        {
            player.ins.json["cutscene"] = new JSONArray();
            foreach (var item in this.list)
            {
                player.ins.json["cutscene"].Add(item.name_withoutPrefix);
            }
        }
    }

    /// <summary>
    /// This class only assigns the callback; ending playback depends on whoever invokes it.
    /// </summary>
    public Action onCutsceneFinished = null;
    public void Show(data_cutscene_element cutscene)
    {
        Show(cutscene, null);
    }
    public void Show(data_cutscene_element cutscene, Action action)
    {
        if (cutscene == null)
            return;
        // A cutscene is added to list only when it finishes, so this check does not cover one that
        // is still playing.
        if (this.list.Contains(cutscene))
            return;
        if(player.ins.dimension.is_base_dimension() == false)
            return;
        StartCoroutine(IE_Show(cutscene, action));
    }
    IEnumerator IE_Show(data_cutscene_element cutscene, Action action)
    {
        game.ins.Force_Idle();
        player.ins.ship.UnSet_Place();
        var fader = ui.ins.loading.Panel_Fader.GetComponent<Image>();
        fader.gameObject.SetActive(true);
        var color_target = new Color(0,0,0,0);
        float time = 1;
        // Alpha rises from 0 to 1 as time falls from 1 to 0, and sfx volume drops by about 1 in
        // total over the same second.
        while (time>0)
        {
            yield return null;
            time -= Time.deltaTime;
            color_target.a = 1-time;
            fader.color = color_target;
            sound.ins.sfx.volume -= Time.deltaTime;
        }
        addon.ins.admob.Hide();
        yield return new WaitForSeconds(3f);
        cam.ins.Set_Mod(cam.mode.cutscene);

        var obj_cutscene = GameObject.Instantiate(cutscene.prefab);
        obj_cutscene.GetComponent<cutscene_mgr>().OnCutsceneStarted.Invoke();

        // The closure captures this instance, the cutscene and the callback.
        onCutsceneFinished = ()=>{ 
            GameObject.Destroy(obj_cutscene);
            if(this.list.Contains(cutscene) == false)
                this.list.Add(cutscene);
            StartCoroutine(IE_Finish());
            if(action != null)
                action();
        };
    }

    IEnumerator IE_Finish()
    {
        cam.ins.Set_Mod(cam.mode.main);
        yield return new WaitForSeconds(3f);
        
        addon.ins.gc.GC();
        // Volume starts at zero and then rises by about 1 during the one-second fade-in.
        sound.ins.sfx.volume = 0;
        player.ins.setting.Set_Admob();
        var fader = ui.ins.loading.Panel_Fader.GetComponent<Image>();
        var color_target = new Color(0,0,0,0);
        float time = 1;
        while (time>0)
        {
            yield return null;
            time -= Time.deltaTime;
            color_target.a = time;
            fader.color = color_target;
            sound.ins.sfx.volume += Time.deltaTime;
        }
        fader.gameObject.SetActive(false);
    }


    /// <summary>
    /// Skips the seen-list and base-dimension checks, but a finished cutscene is still recorded as
    /// seen.
    /// </summary>
    public void Godmod_Show(data_cutscene_element cutscene)
    {
        if (cutscene == null)
            return;
        StartCoroutine(IE_Show(cutscene, null));
    }
}
