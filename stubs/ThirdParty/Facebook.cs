// Stand-in for the Facebook SDK (Facebook.Unity): initializes at once and logs the app events and
// purchases it is given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Init finishes here at once and calls onInitComplete before returning, ignoring
        /// onHideUnity and authResponse; the Facebook SDK completes initialization asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Debug.Log("FB.Init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Debug.Log("FB.ActivateApp");

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
            => Debug.Log("FB.LogAppEvent " + logEvent + (valueToSum == null ? "" : " " + valueToSum) + Format(parameters));

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
            => Debug.Log("FB.LogPurchase " + logPurchase + " " + currency + Format(parameters));

        static string Format(Dictionary<string, object> parameters)
            => parameters == null ? "" : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
    }
}
