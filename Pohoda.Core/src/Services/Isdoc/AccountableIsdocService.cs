/*
 * Fills the order-reference part of an ISDOC invoice from an accountable document's header. It
 * does this by overriding FillOrderReferences from the base document ISDOC service. Documents
 * without an order number get no reference. Otherwise the virtual
 * GetOrderReferenceTypeFromDocumentHeader builds one reference, and subclasses can override how it
 * is built.
 */
using Pohoda.Core.DataModels;
using Velsara.Isdoc.DataModels;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Services.Isdoc
{
    public class AccountableIsdocService<TAccountableDocument, TDocumentItem> : DocumentIsdocServiceBase<TAccountableDocument, TDocumentItem>
        where TAccountableDocument : AccountableDocument<TDocumentItem>, IIsdocSupport, Pohoda.Core.DataModels.Documents.IForeignCurrencyDocument, new()
        where TDocumentItem : DocumentItem, new()
    {
        protected override void FillOrderReferences(TAccountableDocument accountableDocument, IsdocInvoice isdocInvoice)
        {
            // A null or empty order number returns before OrderReferences is touched, so the
            // invoice gets no reference instead of a blank one.
            if (accountableDocument.NumberOrder.IsNullOrEmpty())
            {
                return;
            }

            // The header gives exactly one reference, so its id is 1 and the array has a single
            // element.
            OrderReferenceType orderReference = GetOrderReferenceTypeFromDocumentHeader(accountableDocument, orderReceivedOrder: 1);
            isdocInvoice.OrderReferences = new[] { orderReference };
        }

        protected virtual OrderReferenceType GetOrderReferenceTypeFromDocumentHeader(TAccountableDocument accountableDocument, int orderReceivedOrder)
        {
            OrderReferenceType orderReference = new OrderReferenceType();

            orderReference.id = orderReceivedOrder.ToString();
            // Only the external order ID carries the document's order number; the sales order ID
            // is set to an empty string.
            orderReference.SalesOrderID = string.Empty;
            orderReference.ExternalOrderID = accountableDocument.NumberOrder;

            if (accountableDocument.DateOrder.HasValue)
            {
                // Only the date part of DateOrder is kept, and IssueDateSpecified is raised with
                // it; with no DateOrder both keep their defaults.
                orderReference.IssueDate = accountableDocument.DateOrder.Value.Date;
                orderReference.IssueDateSpecified = true;
            }

            return orderReference;
        }
    }
}
