/*
 * Shows a temporary HTML dialog about the days left on the licence, inside the window set by the
 * two date overrides. It appears only when a company setting still allows it, the licence is
 * invalid or ends before the window's maximum date, and the base checks pass. The content fills a
 * localized template with a colour picked by the remaining days, the day count and the matching
 * word form. The styles add progress.min.css and two keyframe rules whose angles draw the
 * remaining days as a two-half circle.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Licencing;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.ViewModels.Dialogs;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.Dialogs.Html.Temporary
{
    public class FreeFullVersionExpirationApproachingAugust2020HtmlInfoDialogService : TemporaryHtmlInfoDialogServiceBase
    {
        protected override DateTime DialogDisplayMaximumDate => new DateTime(2020, 08, 31);
        protected override DateTime DialogDisplayMinimumDate => new DateTime(2020, 08, 1);

        private const string RedColor = "#f44336";
        private const string YellowColor = "#fbc02d";
        private const string LightBlueColor = "#32B6F3";

        /// <summary>
        /// In the template, {0} is the animation name suffix and {1} the end angle in degrees;
        /// doubled braces turn into literal CSS braces after string.Format.
        /// </summary>
        private const string RotationTemplate = "@keyframes rotation-{0} {{\r\n" +
                                                "                0% {{\r\n" +
                                                "                    -webkit - transform: rotate(0deg);\r\n" +
                                                "                    transform: rotate(0deg);\r\n" +
                                                "                }}\r\n" +
                                                "\r\n" +
                                                "                100% {{\r\n" +
                                                "                    -webkit - transform: rotate({1}deg);\r\n" +
                                                "                    transform: rotate({1}deg);\r\n" +
                                                "                }}\r\n" +
                                                "            }}";
        
        protected override async Task<IEnumerable<string>> AddAdditionalStyles()
        {
            var progressMinCss = await ResourceLoaderService.ReadAsTextAsync("Resources.Css", "progress.min.css");
            string progressMinCssStyle = string.Format(StyleTemplate, progressMinCss);

            var (leftRotation, rightRotation) = CalculateRotationsFromRemainingLicenseDays(GetRemainingLicenseDays());

            string leftRotationAnimationStyle =
                string.Format(StyleTemplate,
                    string.Format(RotationTemplate,
                        "left",
                        leftRotation));

            string rightRotationAnimationStyle =
                string.Format(StyleTemplate,
                    string.Format(RotationTemplate,
                        "right",
                        rightRotation));
            
            return Enumerables.Create(progressMinCssStyle, leftRotationAnimationStyle, rightRotationAnimationStyle);
        }
        
        private static (int L, int R) CalculateRotationsFromRemainingLicenseDays(int days)
        {
            var leftRotation = 0;
            var rightRotation = 0;
            
            // Counts the licence length in whole days from the day before the window's start, so
            // the start day itself is counted. Without licence info the length is 0, and integer
            // halving then gives the midpoint, for example 31 days gives 15.
            var licenseDurationInDays =
                (App.Session.LicenceInfo?.LicenceValidTo - new DateTime(2020, 8, 1).AddDays(-1))?.Days ?? 0;

            var middleOfLicenceValidTime = licenseDurationInDays / 2;
            
            // When the remaining days reach the full length, both halves are full.
            if (days >= licenseDurationInDays)
            {
                leftRotation = rightRotation = 180;
            }
            else if (days >= middleOfLicenceValidTime)
            {
                rightRotation = 180;

                // The right half is full, and the left half covers the days above the midpoint.
                // Because 180 is divided first in integers, a midpoint of 15 gives 12 degrees per
                // day, so 20 days give 5 × 12 = 60.
                int absoluteLeftPosition = days - middleOfLicenceValidTime;
                leftRotation = 180 / middleOfLicenceValidTime * absoluteLeftPosition;
            }
            else
            {
                leftRotation = 0;
                // Below the midpoint only the right half turns: with a midpoint of 15, 10 days
                // give 12 × 10 = 120 degrees.
                rightRotation = 180 / middleOfLicenceValidTime * days;
            }
            
            return (leftRotation, rightRotation);
        }

        protected override bool CanShowDialog()
        {
            // The && operators short-circuit, so when the company setting is off, neither the
            // licence check nor the base check runs.
            return SettingsProvider.CompanySettings.GetCanShowTemporaryFreeFullVersionExpirationApproachingAugust2020InfoDialog()
                   && IsLicenceInvalidOrEndingBeforeDialogMaximumDisplayDate()
                   && base.CanShowDialog();
        }

        protected override Task<string> CreateContentHtml()
        {
            var remainingLicenseDays = GetRemainingLicenseDays();
            var daysWord = remainingLicenseDays.GetCorrectWordFormByCount(SharedStrings.DaysMoreThanFive,
                SharedStrings.DaysMoreThanOneLessThanFive, SharedStrings.Day);

            // The template receives the colour, the count and the word in positions 0, 1 and 2.
            return Task.FromResult(string.Format(SharedStrings.TemporaryFreeFullVersionExpirationApproachingAugust2020InfoDialogHtmlContent,
                GetColorFromRemainingLicenseDays(remainingLicenseDays),
                remainingLicenseDays,
                daysWord));
        }

        private static int GetRemainingLicenseDays()
        {
            return Mvx.IoCProvider.Resolve<LicenceService>().GetNumberOfDaysUntilEndOfLicense();
        }

        private static string GetColorFromRemainingLicenseDays(int days)
        {
            // The thresholds are inclusive and checked in order: up to 3 days, including zero or
            // negative, gives RedColor; 4 to 14 gives YellowColor; anything more gives
            // LightBlueColor.
            switch (days)
            {
                case var _ when days <= 3:
                    return RedColor;
                case var _ when days <= 14:
                    return YellowColor;
                default:
                    return LightBlueColor;
            }
        }

        protected override Task ConfirmDialogAction(HtmlContentWithDoNotShowAgainCheckDialogViewModel vm)
        {
            // The setting changes only when do-not-show-again is ticked; a plain confirmation
            // leaves it as it was.
            if (vm.DoNotShowAgain)
            {
                SettingsProvider.CompanySettings.SetCanShowTemporaryFreeFullVersionExpirationApproachingAugust2020InfoDialog(false);
            }

            return Task.CompletedTask;
        }
    }
}
