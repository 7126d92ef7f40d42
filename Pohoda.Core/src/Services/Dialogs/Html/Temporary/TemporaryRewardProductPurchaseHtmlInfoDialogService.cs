/*
 * Decides whether to show a time-limited HTML info dialog about buying a reward product, and
 * builds its content. The dialog is allowed only when in-app purchase dialogs are supported, a
 * licence is loaded, the licence is not a bundle licence with no variant and an expiry, the
 * company setting still allows it, and the base check passes. The content depends on the licence
 * variant: none for None and Basic, a Pro text chosen by licence origin, or a Mic text, each with
 * an icon inserted into the format. Ticking do-not-show-again turns the setting off.
 */
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Services.Settings;
using Velsara.Common.Licencing.Enums;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs.Html.Temporary
{
   public class TemporaryRewardProductPurchaseHtmlInfoDialogService : TemporaryHtmlInfoDialogServiceBase
   {
      /// <summary>
      /// Display window bounds; the derived start-variant dialog replaces the upper bound.
      /// </summary>
      protected override DateTime DialogDisplayMaximumDate => new DateTime(2021, 1, 31);
      protected override DateTime DialogDisplayMinimumDate => new DateTime(2020, 9, 1);

      protected override bool CanShowDialog()
      {
         if (!Util.AppFeatureDetection.AreInAppPurchaseDialogsSupported)
         {
            return false;
         }

         var licenceInfo = App.Session.LicenceInfo;
         if (licenceInfo == null)
         {
            return false;
         }

         // Matches a setup-bundle licence, meaning no variant, origin Bundle and an expiry date;
         // such licences never see this dialog.
         bool fromSetupBundle = licenceInfo.MphVariant == MphVariantEnum.None && licenceInfo.LicenceOrigin == Velsara.Common.Licencing.Enums.LicenceOriginEnum.Bundle && licenceInfo.LicenceValidTo.HasValue;
         return !fromSetupBundle && SettingsProvider.CompanySettings.GetCanShowTemporaryRewardProductPurchaseInfoDialog() && base.CanShowDialog();
      }

      protected override Task<string> CreateContentHtml()
      {
         var licenceInfo = App.Session.LicenceInfo;
         // A null licence gives a null variant, which matches no case and falls to the default
         // branch.
         switch (licenceInfo?.MphVariant)
         {
            case MphVariantEnum.None:
            case MphVariantEnum.Basic:
               {
                  // These variants get null content.
                  return Task.FromResult<string>(null);
               }
            case MphVariantEnum.Pro:
               {
                  return Task.FromResult(string.Format(licenceInfo.LicenceOrigin == Velsara.Common.Licencing.Enums.LicenceOriginEnum.PhLicence ? SharedStrings.TemporaryRewardProductPurchaseHtmlInfoDialogPhPro : SharedStrings.TemporaryRewardProductPurchaseHtmlInfoDialogPro, LoadImage("ico_mPH_Pro.svg")));
               }
            case MphVariantEnum.Mic:
               {
                  return Task.FromResult(string.Format(SharedStrings.TemporaryRewardProductPurchaseHtmlInfoDialogProMic, LoadImage("ico_mPH_Pro.svg")));
               }
            default:
               {
                  // Any other variant, or a missing licence, throws with the variant, origin and
                  // expiry in the message.
                  throw new ArgumentOutOfRangeException("TemporaryRewardProductPurchaseHtmlInfoDialogService.CreateContentHtml() - unsupported variant. " + Environment.NewLine + $"MphVariant: {licenceInfo?.MphVariant:G} {Environment.NewLine}" + $"LicenceOrigin: {licenceInfo?.LicenceOrigin:G} {Environment.NewLine}" + $"LicenceValidTo: {licenceInfo?.LicenceValidTo}");
               }
         }
      }

      protected override Task ConfirmDialogAction(Pohoda.Core.ViewModels.Dialogs.HtmlContentWithDoNotShowAgainCheckDialogViewModel vm)
      {
         // Only a ticked checkbox changes the setting; confirming without it leaves the dialog
         // eligible.
         if (vm.DoNotShowAgain)
         {
            SettingsProvider.CompanySettings.SetCanShowTemporaryRewardProductPurchaseInfoDialog(false);
         }

         return Task.CompletedTask;
      }
   }
}
