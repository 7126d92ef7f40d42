/*
 * Generic repository for issued invoice types that ties each document type to
 * IssuedInvoiceAgendaFilterModel through AccountableDocumentRepositoryBase; the item and
 * liquidation type parameters only constrain TDocument and add no behavior.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class IssuedInvoiceRepositoryBase<TDocument, TDocumentItem, TLiquidation> : AccountableDocumentRepositoryBase<TDocument, IssuedInvoiceAgendaFilterModel>
        where TDocument : IssuedInvoiceBase<TDocumentItem, TLiquidation>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
    }
}
