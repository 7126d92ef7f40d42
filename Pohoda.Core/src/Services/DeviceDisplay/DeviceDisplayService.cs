/*
 * Exposes the Xamarin.Essentials keep-screen-on flag as a service property and reads and writes it
 * directly.
 */
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.DeviceDisplay
{
   [IocRegisterIncludingInterfacesAsSingleton]
   public class DeviceDisplayService : IDeviceDisplayService
   {
      public bool KeepScreenOn
      {
         get { return Xamarin.Essentials.DeviceDisplay.KeepScreenOn; }
         set { Xamarin.Essentials.DeviceDisplay.KeepScreenOn = value; }
      }
   }
}
