/*
 * Shows a Basic variant information dialog during its date window, provided in-app purchase
 * dialogs are supported, the licence is Basic and a company setting allows it. The text depends on
 * the licence origin and on whether today is on or before a breakpoint date. Ticking
 * do-not-show-again clears that setting.
 */
using MvvmCross;
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Licencing.Enums;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Dialogs;
using Velsara.Common.Licencing.Enums;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs.Html.Temporary
{
    public class TemporaryBasicVariantHtmlInfoDialogService : TemporaryHtmlInfoDialogServiceBase
    {
        private static readonly DateTime BreakpointDate = new DateTime(2020, 12, 31);

        protected override DateTime DialogDisplayMaximumDate { get; } = new DateTime(2021, 1, 31);

        protected override DateTime DialogDisplayMinimumDate { get; } = new DateTime(2020, 12, 1);

        protected override bool CanShowDialog()
        {
            if (!AppFeatureDetection.AreInAppPurchaseDialogsSupported)
                return false;

            var licenceInfo = App.Session.LicenceInfo;

            if (licenceInfo == null || licenceInfo.MphVariant != MphVariantEnum.Basic)
                return false;

            return SettingsProvider.CompanySettings.GetCanShowTemporaryBasicVariantInfoDialog() && base.CanShowDialog();
        }

        protected override Task<string> CreateContentHtml()
        {
            // The comparison is inclusive, so on the breakpoint day itself the before-breakpoint
            // texts are used.
            bool isBeforeBreakpoint = Mvx.IoCProvider.Resolve<IDateTimeService>().Today <= BreakpointDate;

            // Standalone licences get a Basic icon after the breakpoint and a Pro icon before it,
            // while PhLicence origins always get the Pro icon. Any other origin, or missing
            // licence info, throws here; ShowDialog catches and logs the exception, so no dialog
            // opens.
            return Task.FromResult(App.Session.LicenceInfo?.LicenceOrigin switch
            {
                LicenceOriginEnum.Standalone when !isBeforeBreakpoint => string.Format(SharedStrings.TemporaryBasicStandaloneOriginAfterEndOfYear2020HtmlDialog, LoadImage("ico_mPH_Basic.svg")),
                LicenceOriginEnum.Standalone when isBeforeBreakpoint => string.Format(SharedStrings.TemporaryBasicStandaloneOriginBeforeEndOfYear2020HtmlDialog, LoadImage("ico_mPH_Pro.svg")),
                LicenceOriginEnum.PhLicence => string.Format(isBeforeBreakpoint ? SharedStrings.TemporaryBasicPohodaOriginBeforeEndOfYear2020HtmlDialog : SharedStrings.TemporaryBasicPohodaOriginAfterEndOfYear2020HtmlDialog, LoadImage("ico_mPH_Pro.svg")),
                _ => throw new ArgumentOutOfRangeException("TemporaryBasicVariantHtmlInfoDialogService.CreateContentHtml")
            });
        }

        protected override Task ConfirmDialogAction(HtmlContentWithDoNotShowAgainCheckDialogViewModel vm)
        {
            if (vm.DoNotShowAgain)
                SettingsProvider.CompanySettings.SetCanShowTemporaryBasicVariantInfoDialog(false);

            return Task.CompletedTask;
        }
    }
}
