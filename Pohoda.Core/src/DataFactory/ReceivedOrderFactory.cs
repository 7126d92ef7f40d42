/*
 * Creates and clones received orders. The clone loses its date range and rebuilds its items
 * through the order item factory, which zeroes delivered quantities. SpecificClone then clears a
 * payment type that does not resolve, drops the reservation and document link, sets the status and
 * copies the foreign-currency data.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>ReceivedOrderFactory</c> reprezentuje tovarni tridu vytvarejici instance prijate objednavky
    ///</summary>        
    public class ReceivedOrderFactory : DocumentFactory<ReceivedOrder, ReceivedOrderItem>
    {
        protected override void LoadSymVar(ref ReceivedOrder document) { }

        protected override async Task<ReceivedOrder> CloneDocumentInstance(ReceivedOrder document)
        {
            var clone = await base.CloneDocumentInstance(document);
            // Both dates are cleared, so the copy does not inherit the original's period.
            clone.DateFrom = null;
            clone.DateTo = null;

            clone.Items = new List<ReceivedOrderItem>();
            await CloneDocumentItemsInstance(document, clone);

            return clone;
        }

        protected override async Task<CommonOperationResult> SpecificClone(ReceivedOrder clone, ReceivedOrder originalDocument)
        {
            // If GetPaymentType returns nothing for the original, both the Guid and the payment
            // type text are cleared, so the copy holds no payment type that the lookup cannot
            // resolve.
            if (originalDocument.GetPaymentType() == null)
            {
                clone.PaymentTypeGuid = null;
                clone.PaymentType = string.Empty;
            }

            // The copy starts unreserved and not tied to any document.
            clone.IsReserved = false;
            clone.Document = null;
            // A copy of a permanent order stays permanent; any other status restarts as unfinished.
            clone.OrderStatus = originalDocument.OrderStatus.NotIn(OrderStatusEnum.PermanentOrder)
                ? OrderStatusEnum.Unfinished
                : OrderStatusEnum.PermanentOrder;

            await CloneForeignCurrencyProperties(clone, originalDocument);
            return CommonOperationResult.Ok();
        }

        protected override ReceivedOrder LoadText(ReceivedOrder receivedOrder)
        {
            // Orders start with empty text instead of a company default text.
            receivedOrder.Text = string.Empty;

            return receivedOrder;
        }

        public override DocumentItemFactory<ReceivedOrder, ReceivedOrderItem>
            GetItemFactory()
        {
            return new ReceivedOrderItemFactory();
        }
    }
}
