// Stand-in for Microsoft.AppCenter.Analytics' Analytics (not served; an outside analytics service):
// events are dropped, nothing is sent anywhere.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
        }
    }
}
