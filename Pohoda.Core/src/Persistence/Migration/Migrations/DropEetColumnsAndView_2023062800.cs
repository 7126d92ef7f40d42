/*
 * Removes Eet-named columns from sixteen tables and drops the EetDocumentInfo view, all in a
 * single Up pass of seventeen steps. Item tables lose only EetItemType, and PaymentType loses
 * IsIncludedInEet. Five document header tables lose the same list of 32 columns, while
 * CompanyDeviceSettings and Company lose their settings columns. Counting the lists gives 181
 * columns: 8 item tables at one each, 1 on PaymentType, 5 × 32 = 160 on headers, 8 on
 * CompanyDeviceSettings and 4 on Company.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
    /// <summary>
    /// Like the other dated migrations here, the attribute number equals the class-name suffix, and
    /// IsAppliedOnNewDb is left unset, unlike on InitialCreateTables.
    /// </summary>
    [DatabaseMigration(2023062800)]
    public class DropEetColumnsAndView_2023062800 : DatabaseMigrationBase
    {
        /// <summary>
        /// Each table appears in exactly one DropColumns call, with all of its columns passed
        /// together. The calls follow descending table-name order, which puts each item table
        /// before its header, for example SaleVoucherItem before SaleVoucher and AdvanceInvoiceItem
        /// before AdvanceInvoice.
        /// </summary>
        public override void Up()
        {
            // The view is dropped before any column is removed, so that no view still names the
            // columns while they go. IF EXISTS lets this step pass on a database that never had
            // the view.
            Connection.Execute("DROP VIEW IF EXISTS EetDocumentInfo");
            // Item tables carry a single Eet column, EetItemType. The same one-column call repeats
            // for ReceivedOrderItem, ItemTemplate, IssuedOfferItem, InvoiceItem,
            // DocumentTemplateItem, CashTransactionItem and AdvanceInvoiceItem.
            DropColumns("SaleVoucherItem", "EetItemType");
            // This 32-name list is repeated unchanged for Invoice, CashTransaction,
            // AdvanceInvoiceTaxDocument and AdvanceInvoice. Keeping the five header tables alike
            // needs the same edit in every copy.
            DropColumns("SaleVoucher"
                ,"EetCertificateAlias"
                ,"EetBusinessPremisesId"
                ,"EetCashRegisterId"
                ,"EetTaxPayerSignatureCode"
                ,"EetTaxPayerSecurityCode"
                ,"EetFiscalIdentificationCode"
                ,"EetIsVerificationSendingMode"
                ,"EetSaleMode"
                ,"EetSaleDate"
                ,"EetSendingDate"
                ,"EetReceivedDate"
                ,"EetErrorCode"
                ,"EetResponseDetailsData"
                ,"EetStatus"
                ,"EetRequestXml"
                ,"EetResponseXml" 
                ,"EetCertificateThumbprint"
                ,"EetTaxIdentificationNumber"
                ,"EetSaleTotalAmount"
                ,"EetTaxFreeTaxBaseTotalAmount"
                ,"EetBasicVatRateTotalTaxBase" 
                ,"EetBasicVatRateTotalVat"
                ,"EetFirstReducedVatRateTotalTaxBase"
                ,"EetFirstReducedVatRateTotalVat"
                ,"EetSecondReducedVatRateTotalTaxBase"
                ,"EetSecondReducedVatRateTotalVat"
                ,"EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount"
                ,"EetSubsequentDrawingOrSettlementPaymentsTotalAmount"
                ,"EetUsedGoodsSaleWithBasicVatRateTotalAmount"
                ,"EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount"
                ,"EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount"
                ,"EetTravelServiceTotalAmount");
            DropColumns("ReceivedOrderItem", "EetItemType");
            // PaymentType's only Eet column is IsIncludedInEet rather than EetItemType, which is
            // why it gets its own call apart from the item tables.
            DropColumns("PaymentType", "IsIncludedInEet");
            // ItemTemplate loses EetItemType here, and migration 2023081100 adds
            // PurchaseReverseCharge to the same table.
            DropColumns("ItemTemplate", "EetItemType");
            DropColumns("IssuedOfferItem", "EetItemType");
            DropColumns("InvoiceItem", "EetItemType");
            // This is the second copy of the 32-column header list, here on Invoice.
            DropColumns("Invoice"
                ,"EetCertificateAlias"
                ,"EetBusinessPremisesId"
                ,"EetCashRegisterId"
                ,"EetTaxPayerSignatureCode"
                ,"EetTaxPayerSecurityCode"
                ,"EetFiscalIdentificationCode"
                ,"EetIsVerificationSendingMode"
                ,"EetSaleMode"
                ,"EetSaleDate"
                ,"EetSendingDate"
                ,"EetReceivedDate"
                ,"EetErrorCode"
                ,"EetResponseDetailsData"
                ,"EetStatus"
                ,"EetRequestXml"
                ,"EetResponseXml" 
                ,"EetCertificateThumbprint"
                ,"EetTaxIdentificationNumber"
                ,"EetSaleTotalAmount"
                ,"EetTaxFreeTaxBaseTotalAmount"
                ,"EetBasicVatRateTotalTaxBase" 
                ,"EetBasicVatRateTotalVat"
                ,"EetFirstReducedVatRateTotalTaxBase"
                ,"EetFirstReducedVatRateTotalVat"
                ,"EetSecondReducedVatRateTotalTaxBase"
                ,"EetSecondReducedVatRateTotalVat"
                ,"EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount"
                ,"EetSubsequentDrawingOrSettlementPaymentsTotalAmount"
                ,"EetUsedGoodsSaleWithBasicVatRateTotalAmount"
                ,"EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount"
                ,"EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount"
                ,"EetTravelServiceTotalAmount");
            DropColumns("DocumentTemplateItem", "EetItemType");
            // Drops eight device-level settings. Five of them, EetCertificateAlias,
            // EetBusinessPremisesId, EetCashRegisterId, EetSaleMode and
            // EetIsVerificationSendingMode, share names with the header columns. IsEetEnabled,
            // EetRegistrationStartDate and EetTimeout occur only on the settings tables.
            DropColumns("CompanyDeviceSettings"
                ,"IsEetEnabled"
                ,"EetRegistrationStartDate"
                ,"EetCertificateAlias"
                ,"EetBusinessPremisesId"
                ,"EetCashRegisterId"
                ,"EetSaleMode"
                ,"EetIsVerificationSendingMode"
                ,"EetTimeout");
            // Company's four columns are a subset of the eight dropped from CompanyDeviceSettings
            // just above.
            DropColumns("Company", 
                "IsEetEnabled", 
                "EetIsVerificationSendingMode", 
                "EetSaleMode", 
                "EetRegistrationStartDate");
            // CashTransactionItem loses EetItemType here, and it also receives the two
            // ReceivedInvoice GUID columns from migration 2023062300.
            DropColumns("CashTransactionItem", "EetItemType");
            // This is the third copy of the 32-column header list, here on CashTransaction.
            DropColumns("CashTransaction"
                ,"EetCertificateAlias"
                ,"EetBusinessPremisesId"
                ,"EetCashRegisterId"
                ,"EetTaxPayerSignatureCode"
                ,"EetTaxPayerSecurityCode"
                ,"EetFiscalIdentificationCode"
                ,"EetIsVerificationSendingMode"
                ,"EetSaleMode"
                ,"EetSaleDate"
                ,"EetSendingDate"
                ,"EetReceivedDate"
                ,"EetErrorCode"
                ,"EetResponseDetailsData"
                ,"EetStatus"
                ,"EetRequestXml"
                ,"EetResponseXml" 
                ,"EetCertificateThumbprint"
                ,"EetTaxIdentificationNumber"
                ,"EetSaleTotalAmount"
                ,"EetTaxFreeTaxBaseTotalAmount"
                ,"EetBasicVatRateTotalTaxBase" 
                ,"EetBasicVatRateTotalVat"
                ,"EetFirstReducedVatRateTotalTaxBase"
                ,"EetFirstReducedVatRateTotalVat"
                ,"EetSecondReducedVatRateTotalTaxBase"
                ,"EetSecondReducedVatRateTotalVat"
                ,"EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount"
                ,"EetSubsequentDrawingOrSettlementPaymentsTotalAmount"
                ,"EetUsedGoodsSaleWithBasicVatRateTotalAmount"
                ,"EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount"
                ,"EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount"
                ,"EetTravelServiceTotalAmount");
            // This is the fourth copy of the 32-column header list, here on
            // AdvanceInvoiceTaxDocument.
            DropColumns("AdvanceInvoiceTaxDocument"
                ,"EetCertificateAlias"
                ,"EetBusinessPremisesId"
                ,"EetCashRegisterId"
                ,"EetTaxPayerSignatureCode"
                ,"EetTaxPayerSecurityCode"
                ,"EetFiscalIdentificationCode"
                ,"EetIsVerificationSendingMode"
                ,"EetSaleMode"
                ,"EetSaleDate"
                ,"EetSendingDate"
                ,"EetReceivedDate"
                ,"EetErrorCode"
                ,"EetResponseDetailsData"
                ,"EetStatus"
                ,"EetRequestXml"
                ,"EetResponseXml" 
                ,"EetCertificateThumbprint"
                ,"EetTaxIdentificationNumber"
                ,"EetSaleTotalAmount"
                ,"EetTaxFreeTaxBaseTotalAmount"
                ,"EetBasicVatRateTotalTaxBase" 
                ,"EetBasicVatRateTotalVat"
                ,"EetFirstReducedVatRateTotalTaxBase"
                ,"EetFirstReducedVatRateTotalVat"
                ,"EetSecondReducedVatRateTotalTaxBase"
                ,"EetSecondReducedVatRateTotalVat"
                ,"EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount"
                ,"EetSubsequentDrawingOrSettlementPaymentsTotalAmount"
                ,"EetUsedGoodsSaleWithBasicVatRateTotalAmount"
                ,"EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount"
                ,"EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount"
                ,"EetTravelServiceTotalAmount");
            DropColumns("AdvanceInvoiceItem", "EetItemType");
            // This is the fifth and last header list. After this call, all 181 listed columns have
            // been passed to DropColumns.
            DropColumns("AdvanceInvoice"
                ,"EetCertificateAlias"
                ,"EetBusinessPremisesId"
                ,"EetCashRegisterId"
                ,"EetTaxPayerSignatureCode"
                ,"EetTaxPayerSecurityCode"
                ,"EetFiscalIdentificationCode"
                ,"EetIsVerificationSendingMode"
                ,"EetSaleMode"
                ,"EetSaleDate"
                ,"EetSendingDate"
                ,"EetReceivedDate"
                ,"EetErrorCode"
                ,"EetResponseDetailsData"
                ,"EetStatus"
                ,"EetRequestXml"
                ,"EetResponseXml" 
                ,"EetCertificateThumbprint"
                ,"EetTaxIdentificationNumber"
                ,"EetSaleTotalAmount"
                ,"EetTaxFreeTaxBaseTotalAmount"
                ,"EetBasicVatRateTotalTaxBase" 
                ,"EetBasicVatRateTotalVat"
                ,"EetFirstReducedVatRateTotalTaxBase"
                ,"EetFirstReducedVatRateTotalVat"
                ,"EetSecondReducedVatRateTotalTaxBase"
                ,"EetSecondReducedVatRateTotalVat"
                ,"EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount"
                ,"EetSubsequentDrawingOrSettlementPaymentsTotalAmount"
                ,"EetUsedGoodsSaleWithBasicVatRateTotalAmount"
                ,"EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount"
                ,"EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount"
                ,"EetTravelServiceTotalAmount");
        }
    }
}
