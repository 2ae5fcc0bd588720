using UnityEngine;

// 디버그 출력 (Debug.Log 로 보냄)
public static class MyDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// Same as Log; both go to Debug.Log.
    /// </summary>
    public static void print(object message)
    {
        Debug.Log(message);
    }
}
