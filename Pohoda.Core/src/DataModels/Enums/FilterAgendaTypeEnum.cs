/*
 * Identifies which agenda a filter belongs to, using explicit values from 0 to 33; besides the
 * plain agendas, it holds groups of item template transfer and registration number transfer
 * entries, one entry per document type.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum FilterAgendaTypeEnum
    {
        Unknown = 0,
        IssuedInvoice = 1,
        AdvanceInvoice = 2,
        CashTransaction = 3,
        SaleVoucher = 4,
        ReceivedOrder = 5,
        BusinessPartner = 6,
        ItemTemplate = 7,
        IssueSlip = 8,
        DocumentTemplate = 9,
        ItemTemplateTransfer = 10,
        RegistrationNumberTransfer = 11,

        /// <summary>
        /// Item template transfer variants, one per document agenda, numbered 12 to 17.
        /// </summary>
        ItemTemplateTransferForInvoice = 12,
        ItemTemplateTransferForAdvanceInvoice = 13,
        ItemTemplateTransferForReceiptCashTransaction = 14,
        ItemTemplateTransferForSaleVoucher = 15,
        ItemTemplateTransferForIssueSlip = 16,
        ItemTemplateTransferForReceivedOrder = 17,

        /// <summary>
        /// Registration number transfer variants 18 to 22; no AdvanceInvoice variant exists
        /// anywhere in this enum.
        /// </summary>
        RegistrationNumberTransferForInvoice = 18,
        RegistrationNumberTransferForReceiptCashTransaction = 19,
        RegistrationNumberTransferForSaleVoucher = 20,
        RegistrationNumberTransferForIssueSlip = 21,
        RegistrationNumberTransferForReceivedOrder = 22,

        IssuedOffer = 23,

        ItemTemplateTransferForIssuedOffer = 24,
        RegistrationNumberTransferForIssuedOffer = 25,

        RegistrationNumberTransferForExpenseCashTransaction = 26,
        ItemTemplateTransferForExpenseCashTransaction = 27,

        /// <summary>
        /// AdvanceInvoiceTaxDocument gets an item template transfer variant, but no registration
        /// number one.
        /// </summary>
        AdvanceInvoiceTaxDocument = 28,
        ItemTemplateTransferForAdvanceInvoiceTaxDocument = 29,

        ReceivedInvoice = 30,
        ItemTemplateTransferForReceivedInvoice = 31,
        RegistrationNumberTransferForReceivedInvoice = 32,

        BusinessPartnerDocumentListChildViewModel = 33
    }
}
