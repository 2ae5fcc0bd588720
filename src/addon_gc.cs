/*
 * Periodically unloads unused Unity assets, driven by two countdowns in Update and by fish_num, a
 * count other code raises. GC either saves the player and unloads directly, or, when a
 * memoryLogger is assigned, runs a coroutine that writes texture and object profiles before and
 * after the unload.
 */
using UnityEngine;
using System.Collections;
using System;

public class addon_gc : MonoBehaviour
{
    const float TIME_REFRESH_MAX = 900;
    const float time_refresh_min = 300;

    public GarlicMemoryLogger memoryLogger;

    [HideInInspector] public int fish_num = 0;

    float time_now;
    float time_min;

    void Update()
    {
        // Fires when 300 s have passed and more than 20 fish were counted, or when 900 s have
        // passed. Both timers start at 0, so the first frame always collects.
        if ((time_min <= 0 && fish_num > 20) || (time_now <= 0 && time_min <= 0))
        {
            GC();

            time_now = TIME_REFRESH_MAX;
            time_min = time_refresh_min;
            fish_num = 0;
        }
        else
        {
            time_now -= Time.deltaTime;
            time_min -= Time.deltaTime;
        }
    }

    /// <summary>
    /// GC 호출. Perform Garbage Collection
    /// </summary>
    public void GC()
    {
        if (memoryLogger != null)//if TrackTextureMemory is activated in inspector
            StartCoroutine(GCCoroutine());
        else
        {
            player.ins.Save();
            Resources.UnloadUnusedAssets();
        }
    }

    IEnumerator GCCoroutine()
    {
        //Debug : after GC, check files in android phone as Internal memory/Android/data/com.ralvaren.girl_player/files/Resources/${time_of_last_build}/
        memoryLogger.SaveTextureMemoryProfilerFile("texMemoryBeforeGC");
        memoryLogger.SaveUnityObjectProfilerFile("unityObjectMemoryBeforeGC");

        // One-second waits separate the snapshots from the unload.
        yield return new WaitForSeconds(1f);

        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(1f);

        memoryLogger.SaveTextureMemoryProfilerFile("texMemoryAfterGC");
        memoryLogger.SaveUnityObjectProfilerFile("unityObjectMemoryAfterGC");
    }
}
