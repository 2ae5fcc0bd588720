// Stand-in for Firebase Analytics (Firebase.Analytics): logs the events it is given.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => Debug.Log("FirebaseAnalytics.LogEvent " + name);
        public static void LogEvent(string name, string parameterName, string parameterValue)
            => Debug.Log("FirebaseAnalytics.LogEvent " + name + " " + parameterName + "=" + parameterValue);
    }
}
