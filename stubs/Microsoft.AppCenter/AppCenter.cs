// Stand-in for Microsoft.AppCenter's AppCenter (not served; an outside analytics and crash service):
// Start does nothing, nothing is sent anywhere.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}
