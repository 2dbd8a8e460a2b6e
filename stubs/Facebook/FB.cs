// Stand-in for the Facebook SDK (Facebook.Unity): it records and prints what it is told.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class AppEventParameterName
    {
        public const string ContentID = "fb_content_id";
        public const string Description = "fb_description";
        public const string Success = "fb_success";
    }

    public static class FB
    {
        public static readonly List<string> events = new List<string>();

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Sets IsInitialized and calls onInitComplete before returning, and never calls
        /// onHideUnity. The Facebook SDK initializes asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Debug.Log("[FB] Init");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            events.Add("ActivateApp");
            Debug.Log("[FB] ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string line = logEvent + (parameters == null ? "" : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
            events.Add(line);
            Debug.Log("[FB] LogAppEvent " + line);
        }
    }
}
