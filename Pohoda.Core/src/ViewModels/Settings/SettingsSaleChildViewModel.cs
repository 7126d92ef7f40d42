/*
 * Sale settings tab that turns the company's boolean options into display texts and decides which
 * sections are visible. Each text property reads one flag from Company on every access and picks
 * the matching enabled or disabled string. The values therefore follow Company whenever the base
 * class raises property changes, such as the raise-all after a parent data change. The visibility
 * properties depend on feature detection or the locale, not on company data.
 */
using System.Runtime.CompilerServices;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.Util;

namespace Pohoda.Core.ViewModels.Settings
{
    public class SettingsSaleChildViewModel : SettingsChildViewModelBase
    {
        /// <summary>
        /// Computed on each read with no caching. When the flag is true, the enabled string is
        /// returned; otherwise the disabled string.
        /// </summary>
        public string AllowPrintItemTemplateChildText => Company.InvAllowPrintItemTemplateChild ? SharedStrings.AllowPrintItemTemplateChildEnabled : SharedStrings.AllowPrintItemTemplateChildDisabled;

        public string IsDocumentItemsGroupingAllowedSwitchText => Company.IsDocumentItemsGroupingAllowed ? SharedStrings.IsDocumentItemsGroupingAllowedEnabled : SharedStrings.IsDocumentItemsGroupingAllowedDisabled;

        /// <summary>
        /// Serial numbers and batches share one string pair, so for the same flag state both texts
        /// are identical.
        /// </summary>
        public string AreSerialNumbersEnabledSwitchText => Company.AreSerialNumbersEnabled ? SharedStrings.AreRegistrationNumbersEnabledTrue : SharedStrings.AreRegistrationNumbersEnabledFalse;

        public string AreBatchesEnabledSwitchText => Company.AreBatchesEnabled ? SharedStrings.AreRegistrationNumbersEnabledTrue : SharedStrings.AreRegistrationNumbersEnabledFalse;

        public string IsContractUsedSwitchText => Company.IsContractUsed ? SharedStrings.IsContractUsedSwitchTextTrue : SharedStrings.IsContractUsedSwitchTextFalse;

        public string IsCentreUsedSwitchText => Company.IsCentreUsed ? SharedStrings.IsCentreUsedSwitchTextTrue : SharedStrings.IsCentreUsedSwitchTextFalse;

        public string IsActivityUsedSwitchText => Company.IsActivityUsed ? SharedStrings.IsActivityUsedSwitchTextTrue : SharedStrings.IsActivityUsedSwitchTextFalse;

        public string IsQrCodeGeneratingEnabledForPdfSwitchText => Company.IsQrCodeGeneratingEnabledForPdf ? SharedStrings.IsQrCodeGeneratingEnabledForPdfEnabled : SharedStrings.IsQrCodeGeneratingEnabledForPdfDisabled;

        /// <summary>
        /// Depends only on feature detection, so it does not change with Company.
        /// </summary>
        public bool IsSaleVoucherSectionVisible => AppFeatureDetection.IsSaleVoucherSupported;

        public string IsEmailPrintingOnInvoiceAllowedSwitchText => Company.IsEmailOnInvoicePrinted ? SharedStrings.IsEmailPrintingOnInvoiceAllowedEnabled : SharedStrings.IsEmailPrintingOnInvoiceAllowedDisabled;

        public string IsItemTemplateCodePrintedSwitchText => Company.IsItemTemplateCodePrinted ? SharedStrings.IsItemTemplateCodePrintedEnabled : SharedStrings.IsItemTemplateCodePrintedDisabled;

        public string IsDocumentItemNotePrintedSwitchText => Company.IsDocumentItemNotePrinted ? SharedStrings.IsDocumentItemNotePrintedEnabled : SharedStrings.IsDocumentItemNotePrintedDisabled;

        public string IsItemTemplateDescriptionPrintedSwitchText => Company.IsItemTemplateDescriptionPrinted ? SharedStrings.IsItemTemplateDescriptionPrintedEnabled : SharedStrings.IsItemTemplateDescriptionPrintedDisabled;

        /// <summary>
        /// Document sync and issued offer sync use the same string pair, differing only in which
        /// company flag they read.
        /// </summary>
        public string IsDocumentSynchronizationToPhEnabledSwitchText => Company.IsDocumentSynchronizationToPhEnabled ? SharedStrings.SettingsIsDocumentSynchronizationToPhEnabledTrue : SharedStrings.SettingsIsDocumentSynchronizationToPhEnabledFalse;

        public string IsIssuedOfferSynchronizationToPhEnabledSwitchText => Company.IsIssuedOfferSynchronizationToPhEnabled ? SharedStrings.SettingsIsDocumentSynchronizationToPhEnabledTrue : SharedStrings.SettingsIsDocumentSynchronizationToPhEnabledFalse;

        public string TransferOfItemsForAdvanceInvoiceTaxDocumentEnabledText => Company.IsTransferOfItemsForAdvanceInvoiceTaxDocumentEnabled
            ? SharedStrings.SettingsTransferOfItemsForAdvanceInvoiceTaxDocumentIsEnabled
            : SharedStrings.SettingsTransferOfItemsForAdvanceInvoiceTaxDocumentIsDisabled;

        /// <summary>
        /// The print footer section is hidden when the application locale is Slovak and shown for
        /// every other locale.
        /// </summary>
        public bool IsFooterForPrintVisible => !ApplicationLocale.IsSlovak;

        /// <summary>
        /// Visible only when the advance invoice tax document feature is detected, whatever the
        /// company flag above says.
        /// </summary>
        public bool IsTransferOfItemsForAdvanceInvoiceTaxDocumentVisible => AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported;
    }
}
