/*
 * Overrides the About screen's support and suggestion commands so that they open
 * SendCustomerReportLoginViewModel or SendFeatureSuggestionLoginViewModel. Each waits for that
 * screen's CommonOperationResult and shows a confirmation message only when the result reports
 * success.
 */
using MvvmCross.Commands;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.About
{
	public class AboutLoginViewModel : AboutViewModelBase
	{
		/// <summary>
		/// Each read of this property builds a new command instance, so the command holds no state
		/// between reads.
		/// </summary>
		public override IMvxAsyncCommand CustomerSupportClickCommand => new MvxAsyncCommand(async () =>
		{
			var result = await NavigationService.Navigate<SendCustomerReportLoginViewModel, CommonOperationResult>();

			// A null result fails this comparison just as IsOk false does, so no message is shown.
			if (result?.IsOk == true)
			{
				using (UserInteractionService.DoWithViewContext(ViewContext))
				{
					await UserInteractionService.ShowMessageAsync(SharedStrings.MessageWasSuccessfullySentToServiceBox);
				}
			}
		});

		public override IMvxAsyncCommand SendingTopicEmailClickCommand => new MvxAsyncCommand(async () =>
		{
			var result = await NavigationService.Navigate<SendFeatureSuggestionLoginViewModel, CommonOperationResult>();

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
