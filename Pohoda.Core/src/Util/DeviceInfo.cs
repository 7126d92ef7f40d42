/*
 * Holds device details behind a lazily created shared instance resolved from IDeviceInfoProvider
 * on first access. It also derives combined display strings from those details.
 */
using MvvmCross;

namespace Pohoda.Core.Util
{
    public class DeviceInfo
    {
        private static DeviceInfo instance;

        public static DeviceInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Mvx.IoCProvider.Resolve<IDeviceInfoProvider>().GetDeviceInfo();
                }

                return instance;
            }
        }

        /// <summary>
        /// For example, OsName "Android" and OsVersion "13" give "Android - 13"; a null part
        /// concatenates as empty.
        /// </summary>
        public string OsRelease => this.OsName + " - " + this.OsVersion;

        public string OsName { get; set; }

        public string OsVersion { get; set; }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        /// <summary>
        /// Manufacturer and Model are joined with a single space.
        /// </summary>
        public string DeviceName => this.Manufacturer + " " + this.Model;
    }
}
