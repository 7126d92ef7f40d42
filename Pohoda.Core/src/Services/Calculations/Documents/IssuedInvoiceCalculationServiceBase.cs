/*
 * Shared base for issued invoice kinds, constrained to issued-invoice documents, items and
 * liquidations. It picks the date that selects the valid VAT rates: the tax date when present,
 * otherwise the document date.
 */
using System;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public abstract class IssuedInvoiceCalculationServiceBase<TDocument, TDocumentItem, TLiquidation> : DocumentCalculationServiceBase<TDocument, TDocumentItem>
        where TDocument : Core.DataModels.Documents.IssuedInvoiceBase<TDocumentItem>
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        public override DateTime GetDocumentVatRateValidityDate(TDocument document)
        {
            return document.DateTax ?? document.Date;
        }
    }
}
