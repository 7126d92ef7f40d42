/*
 * Abstract calculation base that ties cash transaction documents to their items and picks VAT
 * rates valid on the tax date, or on the document date when there is no tax date.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using System;

namespace Pohoda.Core.Services.Calculations.Documents
{
    public abstract class CashTransactionCalculationService<TDocument, TDocumentItem> : DocumentCalculationServiceBase<TDocument, TDocumentItem>
	    where TDocument : CashTransaction<TDocumentItem>
	    where TDocumentItem : CashTransactionItem, new()
    {
		public override DateTime GetDocumentVatRateValidityDate(TDocument document)
		{
			return document.DateTax ?? document.Date;
		}
	}
}
