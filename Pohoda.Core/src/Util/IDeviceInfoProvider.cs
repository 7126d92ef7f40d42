/*
 * Declares a single accessor that returns the device's DeviceInfo.
 */
namespace Pohoda.Core.Util
{
    public interface IDeviceInfoProvider
    {
        DeviceInfo GetDeviceInfo();
    }
}
