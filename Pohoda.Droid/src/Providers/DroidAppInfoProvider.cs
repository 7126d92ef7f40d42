using Android.Content;
using Pohoda.Core.Constants;
using Pohoda.Core.Util;
using System.Reflection;

namespace Pohoda.Droid.Providers
{
	/// <summary>
	/// The Android build's application information; the build chooses the country (AppLocale in
	/// Pohoda.Droid.csproj), one app per country. The Czech app is the beta build: its sign-in
	/// callback scheme is the beta one. The Slovak app is the production build, as the code holds
	/// Slovak servers and sign-in clients for test and production only. The version comes from the
	/// app assembly; the build's API key is not in the source, so there is none.
	/// </summary>
	public class DroidAppInfoProvider : AppInfoProviderBase
	{
		private readonly Context context;

		public DroidAppInfoProvider(Context context)
		{
			this.context = context;
		}

		protected override string GetApplicationApiKey() => null;

#if APP_LOCALE_SLOVAK
		public override ApplicationLocaleEnum GetApplicationLocale() => ApplicationLocaleEnum.Slovak;

		protected override ApplicationVersionTypeEnum GetApplicationVersionType() => ApplicationVersionTypeEnum.Production;
#else
		public override ApplicationLocaleEnum GetApplicationLocale() => ApplicationLocaleEnum.Czech;

		protected override ApplicationVersionTypeEnum GetApplicationVersionType() => ApplicationVersionTypeEnum.Beta;
#endif

		protected override string GetApplicationName() => "Pohoda";

		protected override string GetPackageName() => context.PackageName;

		protected override string GetVersion()
		{
			var version = GetAssembly().GetName().Version;
			return $"{version.Major}.{version.Minor}.{version.Build}";
		}

		protected override string GetBuildNumber() => GetAssembly().GetName().Version.Revision.ToString();

		protected override Assembly GetAssembly() => typeof(DroidAppInfoProvider).Assembly;

		protected override ApplicationPlatform GetApplicationPlatform() => ApplicationPlatform.Android;
	}
}
