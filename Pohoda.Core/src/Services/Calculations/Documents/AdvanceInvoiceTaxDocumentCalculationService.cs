/*
 * Plugs advance invoice tax documents and their items into the shared document calculation base.
 * Every such document is open to calculation, and VAT rates are looked up by the tax date.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using System;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public class AdvanceInvoiceTaxDocumentCalculationService : DocumentCalculationServiceBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
    {
        protected override bool IsCalculationSupportedByDocument(AdvanceInvoiceTaxDocument document)
        {
            return true;
        }

        public override DateTime GetDocumentVatRateValidityDate(AdvanceInvoiceTaxDocument document)
        {
			// When no tax date is set, the plain document date picks the valid VAT rates.
			return document.DateTax ?? document.Date;
        }
    }
}
