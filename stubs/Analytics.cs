// Stand-in for the Unity Analytics service (UnityEngine.Cloud.Analytics): there is no server; it
// records each custom event with its data and prints it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized }

    public static class UnityAnalytics
    {
        public static readonly List<(string name, Dictionary<string, object> data)> Sent = new List<(string, Dictionary<string, object>)>();
        public static string ProjectId { get; internal set; }

        public static AnalyticsResult StartSDK(string projectId)
        {
            ProjectId = projectId;
            Engine.Print("analytics", "StartSDK " + projectId);
            return AnalyticsResult.Ok;
        }

        /// <summary>
        /// This stub only stores and prints the event, unlike Unity Analytics, which sends it to
        /// the analytics service.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = new Dictionary<string, object>(eventData);
            Sent.Add((customEventName, data));
            Engine.Print("analytics", customEventName + " {" + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)) + "}");
            return ProjectId == null ? AnalyticsResult.NotInitialized : AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.UI { /// <summary>Unity's UI namespace, which the game imports and does not use.</summary>
    internal static class Imported { } }

namespace UnityEngine.EventSystems { /// <summary>Unity's event-system namespace, which the game imports and does not use.</summary>
    internal static class Imported { } }
