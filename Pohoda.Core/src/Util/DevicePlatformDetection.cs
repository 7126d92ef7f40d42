/*
 * Reports whether AppInfo's configured platform is Android or iOS.
 */
using Pohoda.Core.Constants;

namespace Pohoda.Core.Util
{
    public static class DevicePlatformDetection
    {
        public static bool IsAndroidPlatform => AppInfo.Instance.Platform == ApplicationPlatform.Android;

        public static bool IsIosPlatform => AppInfo.Instance.Platform == ApplicationPlatform.Ios;
    }
}
