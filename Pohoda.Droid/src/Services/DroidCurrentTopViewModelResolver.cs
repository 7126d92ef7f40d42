using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Pohoda.Core.Services.CurrentTopViewModelResolver;

namespace Pohoda.Droid.Services
{
	/// <summary>
	/// The top screen is the activity Android shows on top; its view model is the one bound to it.
	/// </summary>
	public class DroidCurrentTopViewModelResolver : CurrentTopViewModelResolverBase, ICurrentActivityResolver
	{
		public Android.App.Activity CurrentTopActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

		public override IMvxViewModel TopMvxViewModel => (CurrentTopActivity as IMvxView)?.ViewModel;
	}
}
