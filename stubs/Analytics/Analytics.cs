// Stand-in for Unity Analytics' UnityEngine.Analytics.Analytics (the service is not available here):
// each custom event is printed as `[analytics] event <name> {key=value, ...}`.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : string.Join(", ",
                eventData.Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            Engine.Print("[analytics] event " + customEventName + " {" + data + "}");
        }
    }
}
