/*
 * Shows an invoicing information dialog with three bundled images during its date window, never
 * under the Slovak locale, and only while a company setting allows it. Its confirm button reads
 * Close instead of the default, and ticking do-not-show-again clears that setting.
 */
using Pohoda.Core.Extensions;
using Pohoda.Core.Licencing.Enums;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Dialogs;
using Velsara.Common.Licencing.Enums;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs.Html.Temporary
{
    public class TemporaryInvoicingHtmlInfoDialogService : TemporaryHtmlInfoDialogServiceBase
    {
        protected override DateTime DialogDisplayMaximumDate { get; } = new DateTime(2023, 5, 31);

        protected override DateTime DialogDisplayMinimumDate { get; } = new DateTime(2023, 2, 2);

        protected override bool CanShowDialog()
        {
            if (ApplicationLocale.IsSlovak)
                return false;

            var isStandaloneTrialCompany = false;
            var licenceInfo = App.Session.LicenceInfo;

            // Because && binds tighter than ||, the flag is set when licence info is missing or
            // when a Basic standalone licence has an end date.
            if (licenceInfo == null || licenceInfo.MphVariant == MphVariantEnum.Basic && licenceInfo.LicenceOrigin == LicenceOriginEnum.Standalone && licenceInfo.LicenceValidTo != null)
                isStandaloneTrialCompany = true;

            // Any non-Basic variant, including missing licence info, also sets the flag; it stays
            // false only for a Basic licence outside the case above.
            if (App.Session.LicenceInfo?.MphVariant != MphVariantEnum.Basic)
                isStandaloneTrialCompany = true;

            if (isStandaloneTrialCompany)
                return SettingsProvider.CompanySettings.GetCanShowTemporaryInvoicingInfoDialog() && base.CanShowDialog();

            // For those remaining Basic licences, the dialog is also held back while in-app
            // purchase dialogs are supported and the reward product purchase dialog is still
            // allowed.
            return !(AppFeatureDetection.AreInAppPurchaseDialogsSupported && SettingsProvider.CompanySettings.GetCanShowTemporaryRewardProductPurchaseInfoDialog()) && SettingsProvider.CompanySettings.GetCanShowTemporaryInvoicingInfoDialog() && base.CanShowDialog();
        }

        protected override Task<string> CreateContentHtml() => Task.FromResult(string.Format(SharedStrings.TemporaryInvoicingHtmlInfoDialog, LoadImage("ig_fakturace_pod_palcem_android_bgr.png"), LoadImage("ig_fakturace_pod_palcem_android_claim_arrow.png"), LoadImage("ig_fakturace_pod_palcem_android_CTA.png")));

        protected override HtmlContentWithDoNotShowAgainCheckDialogParams GetParameters(string dialogText)
        {
            var parameters = base.GetParameters(dialogText);
            parameters.ConfirmButtonText = SharedStrings.Close;
            return parameters;
        }

        protected override Task ConfirmDialogAction(HtmlContentWithDoNotShowAgainCheckDialogViewModel vm)
        {
            if (vm.DoNotShowAgain)
                SettingsProvider.CompanySettings.SetCanShowTemporaryInvoicingInfoDialog(false);

            return Task.CompletedTask;
        }
    }
}
