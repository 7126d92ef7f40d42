/*
 * Runs the About screen: repeated taps on the version reveal a hidden support button, and the
 * support and suggestion commands open their screens and confirm success with a message. Taps only
 * count for users whose rights allow sending the database or running an overall sync.
 * IsMphVariantVisible is always true here, and the days-until-license-end field is shown whenever
 * LicenseValidityDate has a value.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.Services;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.About
{
	public class AboutViewModel : AboutViewModelBase
	{
		public override bool IsMphVariantVisible => true;

		public override bool IsNumberOfDaysUntilEndOfLicenseVisible => LicenseValidityDate.HasValue;

		private static readonly int SUPPORT_COUNTER_LIMIT = 5;

		/// <summary>
		/// Counts only the permitted taps on the version. Nothing shown resets it, so the count
		/// carries across taps for the life of this view model.
		/// </summary>
		private int clickCount;

		public override IMvxCommand VersionClickCommand => new MvxCommand(() =>
		{
			// Users without this right are ignored entirely, and their taps do not advance
			// clickCount.
			if (!Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanSendDatabaseOrExecuteOverallSync())
				return;

			clickCount++;

			// With a limit of 5, taps 1 to 4 do nothing and the fifth makes the button visible.
			// The visibility check stops later taps from setting it again.
			if (SUPPORT_COUNTER_LIMIT <= clickCount && !IsSupportButtonVisible)
			{
				IsSupportButtonVisible = true;
			}
		});

		public override IMvxAsyncCommand CustomerSupportClickCommand => new MvxAsyncCommand(async () =>
		{
			var result = await NavigationService.Navigate<SendCustomerReportViewModel, CommonOperationResult>();

			if (result?.IsOk == true)
			{
				// The using block applies ViewContext to the message while it is awaited and
				// disposes that scope afterwards.
				using (UserInteractionService.DoWithViewContext(ViewContext))
				{
					await UserInteractionService.ShowMessageAsync(SharedStrings.MessageWasSuccessfullySentToServiceBox);
				}
			}
		});

		public override IMvxAsyncCommand SendingTopicEmailClickCommand => new MvxAsyncCommand(async () =>
		{
			var result = await NavigationService.Navigate<SendFeatureSuggestionViewModel, CommonOperationResult>();

			if (result?.IsOk == true)
			{
				using (UserInteractionService.DoWithViewContext(ViewContext))
				{
					await UserInteractionService.ShowMessageAsync(SharedStrings.MessageWasSuccessfullySentToCustomerSupport);
				}
			}
		});
	}
}
