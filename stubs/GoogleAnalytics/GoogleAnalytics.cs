// Stand-in for the Google Analytics plugin's GoogleAnalytics wrapper (not available here): each event
// and screen is printed as an `[analytics]` line.
using UnityEngine;

public static class GoogleAnalytics
{
    public static void LogEvent(string category, string action, string label, long value)
    {
        Engine.Print("[analytics] GoogleAnalytics event " + category + "/" + action + "/" + label + " " + value);
    }

    public static void LogScreen(string title)
    {
        Engine.Print("[analytics] GoogleAnalytics screen " + title);
    }
}
