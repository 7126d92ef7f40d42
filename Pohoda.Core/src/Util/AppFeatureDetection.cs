/*
 * Central switchboard of feature flags the UI queries before showing functionality. Some flags are
 * hard-coded true. Others depend on the locale from ApplicationLocale, the platform from AppInfo,
 * the version type, or the licence and company data in App.Session. Flags that read App.Session
 * need a logged-in session with licence and company loaded before they are read. Every property is
 * evaluated on each access, so a flag follows changes in the session or app info.
 */
using System.Collections.Generic;
using Velsara.Common.Extensions;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels.Enums;
using System;
using Pohoda.Core;

namespace Pohoda.Core.Util
{
    public static class AppFeatureDetection
    {
        /// <summary>
        /// Reads the same AppInfo.Instance.Platform value as DevicePlatformDetection, so both
        /// classes agree on the platform.
        /// </summary>
        public static bool IsAndroidPlatform => AppInfo.Instance.Platform == ApplicationPlatform.Android;

        public static bool IsIosPlatform => AppInfo.Instance.Platform == ApplicationPlatform.Ios;

        /// <summary>
        /// These document types are enabled unconditionally, whatever the locale or licence.
        /// </summary>
        public static bool IsIssuedInvoiceCorrectiveTaxDocumentSupported => true;
        public static bool IsAdvanceInvoiceSupported => true;
        public static bool IsAdvanceInvoiceTaxDocumentSupported => true;
        public static bool IsReceivedInvoiceSupported => true;

        public static bool IsReceiptCashTransactionSupported => true;
        public static bool IsExpenseCashTransactionSupported => true;

        public static bool IsSaleVoucherSupported => true;
        public static bool IsIssuedOfferSupported => true;
        public static bool IsReceivedOrderSupported => true;
        public static bool IsIssueSlipSupported => true;
        public static bool IsCustomApiUrlSupported => true;

        /// <summary>
        /// Fiscal and eKasa settings show only under the Slovak locale; payment terminal settings
        /// show only under Czech.
        /// </summary>
        public static bool IsFiscalModuleSupported => ApplicationLocale.IsSlovak;
        public static bool IsPaymentTerminalSettingsSupported => ApplicationLocale.IsCzech;
        public static bool AreEkasaSettingsSupported => ApplicationLocale.IsSlovak;
        /// <summary>
        /// In-app purchase dialogs show only on Android and email sending only on iOS.
        /// </summary>
        public static bool AreInAppPurchaseDialogsSupported => DevicePlatformDetection.IsAndroidPlatform;
        public static bool IsSendByEmailActionSupported => DevicePlatformDetection.IsIosPlatform;

        public static bool AreRegistrationNumbersSupported
        {
            get
            {
                // True for any licence variant other than None.
                return App.Session.LicenceInfo.MphVariant != Velsara.Common.Licencing.Enums.MphVariantEnum.None;
            }
        }

        public static bool IsAddDocumentAddressWithoutLinkSupported
        {
            get
            {
                // Compares against the enum's default value rather than a named member.
                return (App.Session.LicenceInfo.MphVariant != default(Velsara.Common.Licencing.Enums.MphVariantEnum));
            }
        }

        /// <summary>
        /// Enabled only in builds whose version type is Test.
        /// </summary>
        public static bool IsCorrectiveTaxDocumentLiquidationWithCashTransactionEnabled=> AppInfo.Instance.ApplicationVersionType == ApplicationVersionTypeEnum.Test;

        /// <summary>
        /// Lazy iterator that reads the company flags anew on each enumeration. Serial numbers are
        /// yielded before batches, and the result is empty when the company enables neither.
        /// </summary>
        public static IEnumerable<RegistrationNumberType> SupportedRegistrationNumbersByCompany
        {
            get
            {
                if (App.Session.Company.AreSerialNumbersEnabled)
                {
                    yield return RegistrationNumberType.SerialNumber;
                }
                if (App.Session.Company.AreBatchesEnabled)
                {
                    yield return RegistrationNumberType.Batch;
                }
            }
        }

        public static bool IsPohodaVariantWithoutWarehouses
        {
            get
            {
                // True for every variant except the three listed; if Company is not loaded, the
                // read throws.
                return App.Session.Company.PohodaVariant.NotIn(PohodaVariantType.PohodaMini, PohodaVariantType.PohodaLite,
                    PohodaVariantType.PohodaLiteMLP);
            }
        }

        /// <summary>
        /// A new DateTime with Unspecified kind is built on each read.
        /// </summary>
        public static DateTime Math5CentStartDate => new DateTime(2022, 7, 1);
        // 1.7.2022

        public static bool IsLorbeVikEnabled => true;

        /// <summary>
        /// Parsed once at type initialisation with an explicit +01:00 offset, so the instant does
        /// not depend on the device time zone.
        /// </summary>
        public static DateTimeOffset ThirdVatRateForSlovakValidityDate = DateTimeOffset.Parse("2023-01-01T00:00:00+01:00");
    }
}
