/*
 * Item factory for advance invoice tax documents; it uses the generic DocumentItemFactory
 * behaviour unchanged.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Util;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.DataFactory
{
    public class AdvanceInvoiceTaxDocumentItemFactory : DocumentItemFactory<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem>
    {

    }
}
