/*
 * Template that fills a DeviceInfo from four abstract getters implemented per platform.
 */
namespace Pohoda.Core.Util
{
    public abstract class DeviceInfoProviderBase : IDeviceInfoProvider
    {
        protected abstract string GetManufacturer();

        protected abstract string GetOsName();

        protected abstract string GetOsVersion();

        protected abstract string GetModel();

        public DeviceInfo GetDeviceInfo()
        {
            // Each call builds a fresh DeviceInfo; DeviceInfo.Instance caches the first one.
            return new DeviceInfo
            {
              OsName = this.GetOsName(),
              OsVersion = this.GetOsVersion(),
              Manufacturer = this.GetManufacturer(),
              Model = this.GetModel()
            };
        }
    }
}
