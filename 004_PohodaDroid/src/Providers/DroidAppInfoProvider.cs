using Android.Content;
using Pohoda.Core.Constants;
using Pohoda.Core.Util;
using System.Reflection;

namespace Pohoda.Droid.Providers
{
	/// <summary>
	/// The Android build's application information. This is the Czech beta build: its sign-in
	/// callback scheme is the beta one, and only the Czech locale has a beta server. The version
	/// comes from the app assembly; the build's API key is not in the source, so there is none.
	/// </summary>
	public class DroidAppInfoProvider : AppInfoProviderBase
	{
		private readonly Context context;

		public DroidAppInfoProvider(Context context)
		{
			this.context = context;
		}

		protected override string GetApplicationApiKey() => null;

		protected override ApplicationVersionTypeEnum GetApplicationVersionType() => ApplicationVersionTypeEnum.Beta;

		public override ApplicationLocaleEnum GetApplicationLocale() => ApplicationLocaleEnum.Czech;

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
