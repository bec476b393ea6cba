// Stand-ins for the engine's scene loading (UnityEngine.SceneManagement), analytics
// (UnityEngine.Analytics), video ads (UnityEngine.Advertisements) and the assertions namespace.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loads the scenes the host registered; a load takes place at the end of the frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }

        public static void LoadScene(string sceneName) { EngineHost.RequestLoad(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation { scene = sceneName };
            EngineHost.pendingOperation = operation;
            return operation;
        }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Prints and keeps each custom event.</summary>
    public static class Analytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void CustomEvent(string customEventName)
        {
            CustomEvent(customEventName, null);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(customEventName);
            EngineHost.Print("Analytics: " + customEventName
                + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>An ad is ready unless a test says none is; showing one prints it and reports it finished.</summary>
    public static class Advertisement
    {
        /// <summary>False unless a test sets it: no ad is then ready.</summary>
        public static bool NoneReady { get; set; }

        public static bool IsReady(string placementId) { return !NoneReady; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            EngineHost.Print("Ad shown: " + placementId);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(ShowResult.Finished);
            }
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>Only the namespace is used by the game.</summary>
    public static class Assert { }
}
