#pragma warning disable 1591

namespace Velsara.Mobile.LorbeVik.Integration.Droid
{
	/// <summary>
	/// The ids of the library's resources in Resources/ (layout/WebAuthenticator.xml).
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public partial class Id
		{
			// aapt resource value: 0x7f020000
			public static int webAuthenticator = 2130837504;

			private Id()
			{
			}
		}

		public partial class Layout
		{
			// aapt resource value: 0x7f030000
			public static int WebAuthenticator = 2130903040;

			private Layout()
			{
			}
		}
	}
}
#pragma warning restore 1591
