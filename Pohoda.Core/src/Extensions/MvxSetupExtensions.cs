/*
 * Setup helpers that copy build date and number from AppInfo into the static App, and add value
 * combiners from MphCoreInitialization's assemblies once the combiner registry is registered.
 */
using MvvmCross;
using MvvmCross.Core;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Pohoda.Core;

namespace Pohoda.Core.Extensions
{
	public static class MvxSetupExtensions
	{
		public static void CommonInitializeFirstChance(this MvxSetup setup)
		{
			var appInfo = AppInfo.Instance;
			App.BuildDateTime = appInfo.BuildDate;
			App.BuildNumber = appInfo.BuildNumber;
		}

		public static void CommonFillValueConverters(this MvxSetup setup)
		{
			Mvx.IoCProvider.CallbackWhenRegistered<MvvmCross.Binding.Combiners.IMvxValueCombinerRegistry>(
				r => MphCoreInitialization.GetValueCombinerAssemblies().ForEach(r.AddOrOverwriteFrom));
		}
	}
}
