/*
 * Binds the Czech document rounding base to advance invoices and their items, inheriting all
 * behaviour unchanged.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Util;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Services.Calculations.Rounding.Czech
{
    public class AdvanceInvoiceCzechDocumentRoundingInfoByDocumentProvider :
        CzechDocumentRoundingInfoByDocumentProviderBase<AdvanceInvoice, AdvanceInvoiceItem>
    {

    }
}
