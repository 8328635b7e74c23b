// Stands in for FlurryController, the game's bridge to the Flurry analytics service.
// Nothing is sent anywhere: every logged event is kept in Events, in order, for tests to read.
using System.Collections.Generic;

public static class FlurryController
{
    /// <summary>One logged event: a name, and for the three-argument form one parameter and its value.</summary>
    public class LoggedEvent
    {
        public string Name;
        public string ParamName;
        public string ParamValue;

        public override string ToString()
        {
            return ParamName == null ? Name : Name + " (" + ParamName + ": " + ParamValue + ")";
        }
    }

    /// <summary>Every event logged since start (a test may clear it).</summary>
    public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();

    public static void LogEvent(string eventName)
    {
        Events.Add(new LoggedEvent { Name = eventName });
    }

    public static void LogEvent(string eventName, string paramName, string paramValue)
    {
        Events.Add(new LoggedEvent { Name = eventName, ParamName = paramName, ParamValue = paramValue });
    }
}
