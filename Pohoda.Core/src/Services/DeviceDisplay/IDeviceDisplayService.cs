/*
 * Exposes one readable and writable flag that keeps the device screen on.
 */
namespace Pohoda.Core.Services.DeviceDisplay
{
    public interface IDeviceDisplayService
    {
        bool KeepScreenOn { get; set; }
    }
}
