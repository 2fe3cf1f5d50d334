// Stand-in of the Flurry analytics library, which no registry serves here: LogEvent records the event
// in the device's log.
using System.Collections.Generic;
using System.Linq;
using FlurryWP7SDK.Models;

namespace FlurryWP7SDK
{
    public static class Api
    {
        public static void LogEvent(string eventName, List<Parameter> parameters)
        {
            PhoneStandIn.Device.Record("Event: " + eventName + string.Concat(parameters.Select(p => " " + p.Name + "=" + p.Value)));
        }
    }
}

namespace FlurryWP7SDK.Models
{
    public class Parameter
    {
        public Parameter(string name, string value) { Name = name; Value = value; }
        public string Name { get; }
        public string Value { get; }
    }
}
