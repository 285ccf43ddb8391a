// Stand-in for the Microsoft.AppCenter, .Analytics and .Crashes packages (not served here): the
// analytics and crash-report services print one line per event or error instead of sending it.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Console.WriteLine($"[analytics] {name}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            string where = properties != null && properties.TryGetValue("Where", out string w) ? $" ({w})" : "";
            Console.WriteLine($"[error] {exception.Message}{where}");
        }
    }
}
