using Android.OS;
using Pohoda.Core.Util;

namespace Pohoda.Droid.Providers
{
	/// <summary>
	/// The Android device's description: its maker, model and Android release.
	/// </summary>
	[IocRegisterIncludingInterfacesAsSingleton]
	public class DroidDeviceInfoProvider : DeviceInfoProviderBase
	{
		protected override string GetManufacturer() => Build.Manufacturer;

		protected override string GetOsName() => "Android";

		protected override string GetOsVersion() => Build.VERSION.Release;

		protected override string GetModel() => Build.Model;
	}
}
