/*
 * HTML info dialog that offers the full product version. It appears with no delay and only where
 * in-app purchase dialogs are supported. It hides the do-not-show-again checkbox, and confirming
 * it does nothing. Its content is a shared HTML template filled with the start and end dates of a
 * period.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Dialogs;

namespace Pohoda.Core.Services.Dialogs.Html
{
	public class BuyFullProductVersionHtmlInfoDialogService : HtmlInfoDialogServiceBase
	{
		protected override int DialogShowDelayInMilliseconds => 0;

		protected override bool CanShowDialog()
		{
			return AppFeatureDetection.AreInAppPurchaseDialogsSupported;
		}

		protected override Task<string> CreateContentHtml()
		{
			IDateTimeService dateTimeService = Mvx.IoCProvider.Resolve<IDateTimeService>();
			// Before the first day of month 9 of the current year, the period starts on that day
			// of the previous year and ends on the last day of this year. From that day on, it
			// starts this year and ends on the last day of next year.
			bool isOneBasicVariantPeriod = dateTimeService.Today < new DateTime(dateTimeService.Today.Year, 9, 1);

			DateTime startBasicPeriodDate = isOneBasicVariantPeriod ? new DateTime(dateTimeService.Today.Year - 1, 9, 1) : new DateTime(dateTimeService.Today.Year, 9, 1);
			DateTime endBasicPeriodDate = isOneBasicVariantPeriod ? new DateTime(dateTimeService.Today.Year, 12, 31) : new DateTime(dateTimeService.Today.Year + 1, 12, 31);

			return Task.FromResult(string.Format(SharedStrings.BuyFullVersionInfoDialogHtmlContent, startBasicPeriodDate.ToShortDateString(), endBasicPeriodDate.ToShortDateString()));
		}

		protected override HtmlContentWithDoNotShowAgainCheckDialogParams GetParameters(string dialogText)
		{
			HtmlContentWithDoNotShowAgainCheckDialogParams parameters = base.GetParameters(dialogText);
			parameters.IsDoNotShowAgainVisible = false;

			return parameters;
		}

		protected override Task ConfirmDialogAction(HtmlContentWithDoNotShowAgainCheckDialogViewModel vm)
		{
			return Task.CompletedTask;
		}
	}
}
