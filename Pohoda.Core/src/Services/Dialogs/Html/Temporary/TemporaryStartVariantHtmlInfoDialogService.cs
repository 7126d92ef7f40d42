/*
 * Variant of the reward-purchase dialog with no upper date limit. It shows the start-version text
 * only when the licence has no expiry date.
 */
using Pohoda.Core.Extensions;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs.Html.Temporary
{
   public class TemporaryStartVariantHtmlInfoDialogService : TemporaryRewardProductPurchaseHtmlInfoDialogService
   {
      protected override DateTime DialogDisplayMaximumDate => DateTime.MaxValue;

      protected override bool CanShowDialog()
      {
         var isDateInRange = MvvmCross.Mvx.IoCProvider.Resolve<IDateTimeService>().Today.IsBetween(TemporaryBasicVariantBonusLimitsHtmlInfoDialogService.DialogShowingStartDate, TemporaryBasicVariantBonusLimitsHtmlInfoDialogService.DialogShowingEndDate);
         // Suppressed while today falls within the bonus-limits dialog's showing period; otherwise
         // the inherited checks decide.
         return isDateInRange ? false : base.CanShowDialog();
      }

      protected override Task<string> CreateContentHtml()
      {
         DateTime? licenceValidTo = App.Session.LicenceInfo?.LicenceValidTo;
         // Licences that have an expiry date get null content.
         return Task.FromResult(!licenceValidTo.HasValue ? SharedStrings.TemporaryHtmlInfoDialogForStartVersion : null);
      }
   }
}
