using Android.Content;
using Android.Provider;
using Pohoda.Core.Services;

namespace Pohoda.Droid.Services
{
	/// <summary>
	/// The system part of the device id is Android's id of the device (Settings.Secure.AndroidId).
	/// </summary>
	public class AndroidDeviceIdentificationService : DeviceIdentificationServiceBase
	{
		private readonly Context context;

		public AndroidDeviceIdentificationService(Context context)
		{
			this.context = context;
		}

		protected override string GetSystemDeviceId() => Settings.Secure.GetString(context.ContentResolver, Settings.Secure.AndroidId);
	}
}
