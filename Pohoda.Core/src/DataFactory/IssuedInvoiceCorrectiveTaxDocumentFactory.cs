/*
 * Factory for issued corrective tax documents. It supplies their item factory; everything else
 * comes from IssuedInvoiceFactoryBase.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;

namespace Pohoda.Core.DataFactory
{
    public class IssuedInvoiceCorrectiveTaxDocumentFactory : IssuedInvoiceFactoryBase<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        public override DocumentItemFactory<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem> GetItemFactory() => new IssuedInvoiceCorrectiveTaxDocumentItemFactory();
    }
}
