/*
 * Item factory for corrective tax document items, adding nothing to IssuedInvoiceItemFactoryBase.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataFactory
{
    public class IssuedInvoiceCorrectiveTaxDocumentItemFactory : IssuedInvoiceItemFactoryBase<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem>
    {

    }
}
