// Stand-in for Microsoft.AppCenter.Crashes' Crashes (not served; an outside crash-report service):
// errors are dropped, nothing is sent anywhere.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
        }
    }
}
