/*
 * Runs an Android runtime-permission check as a coroutine the caller can yield on. IE_Check clears
 * isDone and calls requestPermission. That method keeps only the names in _permissionNames that
 * are not yet granted. If the plugin says a rationale is needed, it shows a localized explanation
 * dialog first; otherwise it asks the plugin for all of them in one comma-joined request.
 * onRequestPermissionResult ends the wait by setting isDone on success, or shows a quit dialog on
 * failure, so IE_Check only finishes after a success.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class addon_android : MonoBehaviour
{
    /// <summary>
    /// Set only by a successful onRequestPermissionResult; IE_Check polls it once per frame.
    /// </summary>
    private bool isDone;
    private static Action adp;
    /// <summary>
    /// Removed from each permission name to form the localization key, e.g.
    /// "android.permission.CAMERA" becomes "warning_android_CAMERA".
    /// </summary>
    private string string_prefix = "android.permission.";
    /// <summary>
    /// With the array empty as initialized, checkPermission returns no names and the request
    /// succeeds at once.
    /// </summary>
    private string[] _permissionNames = new string[0];
    public IEnumerator IE_Check()
    {
        isDone = false;
        MadPlugin.instance.setPluginDebug(false);
        // An exception here is only logged; the loop below still waits for isDone to be set.
        try
        {
            requestPermission();
        }
        catch (Exception e)
        {
            MyDebug.Log(e);
        }
        while (!isDone)
        {
            yield return null;
        }
    }
    public void requestPermission()
    {
        List<string> checkNames = checkPermission(_permissionNames);
        // Nothing left to request, so success is reported directly and isDone is set without a
        // plugin call.
        if (checkNames.Count <= 0)
        {
            onRequestPermissionResult(true, null);
            return;
        }

        List<string> descNames = getNeedDescriptionPermission(checkNames);
        if (descNames.Count > 0)
        {
            MyDebug.Log("need description count for permission:  " + descNames.Count);
            // The dialog's button calls requestPermission with this list, so the system request
            // follows the explanation.
            showPermissionDescription(checkNames);
            return;
        }

        this.requestPermission(checkNames);
    }

    /// <summary>
    /// 권한을 체크한다
    /// </summary>
    /// <param name="permissionNames">체크할 권한</param>
    /// <returns>체크할 권한 리스트</returns>
    private List<string> checkPermission(string[] permissionNames)
    {
        List<string> list = new List<string>();
        foreach (string permission in permissionNames)
        {
            if (!MadPlugin.instance.checkPermission(permission))
            {
                list.Add(permission);
            }
        }
        return list;

    }
    /// <summary>
    /// 설명 해드려야하는 항목 리스트를 구한다
    /// </summary>
    /// <param name="requestPermissionNames">권한을 체크할 리스트</param>
    /// <returns>entialog 창을 팝업해야 하는 권한 리스트</returns>
    private List<string> getNeedDescriptionPermission(List<string> requestPermissionNames)
    {
        MyDebug.Log("getNeedDescriptionPermission() ss");

        List<string> description = new List<string>();
        foreach (string permission in requestPermissionNames)
        {
            var needDesc = MadPlugin.instance.shouldShowRequestPermissionRationale(permission);
            if (needDesc)
            {
                MyDebug.Log("shouldShowRequestPermissionRationale()  " + permission + "-" + needDesc);
                description.Add(permission);
            }
        }
        MyDebug.Log("getNeedDescriptionPermission() ee result count : " + description.Count);
        return description;

    }
    /// <summary>
    /// 간이 설명을 팝업하는 것 없이 바로 권한 요청 팝업을 실행
    /// </summary>
    /// <param name="requestPermissionNames">권한 리스트</param>
    private void requestPermission(List<string> requestPermissionNames)
    {
        string permissionString = string.Empty;
        // An empty list sends nothing, so no result callback arrives from the plugin.
        if (requestPermissionNames.Count <= 0)
        {
            return;
        }

        // The plugin takes one string, e.g. two names become "a,b".
        permissionString = string.Join(",", requestPermissionNames.ToArray());
        MadPlugin.instance.requestPermission(permissionString, onRequestPermissionResult);
    }

    /// <summary>
    /// 권한 요청 결과
    /// </summary>
    /// <param name="success">성공여부 true/ false</param>
    /// <param name="failPermission">실패한 권한 리스트</param>
    void onRequestPermissionResult(bool success, string[] failPermission)
    {
        if (success)
        {
            isDone = true;
        }
        else
        {
            showGameNotiQuit();
        }
    }

    /// <summary>
    /// 설명 다이얼로그 나오게
    /// </summary>
    /// <param name="needPermission"></param>
    private void showPermissionDescription(List<string> needPermission)
    {
        int descCount = needPermission.Count;
        if (descCount > 0)
        {
            string[] _descriptionTexts = new string[descCount];
            for (int i = 0; i < descCount; i++)
            {
                string permissionString = needPermission[i].Replace(string_prefix, string.Empty);
                _descriptionTexts[i] += stringFormat.get_language("warning_android_" + permissionString);
            }
            var combinedData = string.Join("\n", _descriptionTexts);

            ui.ins.warning.Add("warning_android_info", "next", string.Empty, () => { requestPermission(needPermission); }, combinedData);
        }
        else
        {
            // Reached only with an empty list; its button still calls requestPermission.
            ui.ins.warning.Add("warning_android_info_none", "next", string.Empty, () => { requestPermission(needPermission); });
        }
    }

    private void showGameNotiQuit()
    {
        // Quit is the only action offered, so a denied permission ends the app.
        ui.ins.warning.Add("warning_android_quit", "quit", string.Empty, () => { Application.Quit(); });
    }
}
