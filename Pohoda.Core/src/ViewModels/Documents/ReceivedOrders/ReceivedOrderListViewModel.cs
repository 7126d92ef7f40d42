/*
 * Lists received orders and refreshes their computed fields when an invoice's binding to a
 * received order changes. The message subscription is created with the base handlers, reused if
 * already present, and disposed and cleared on unsubscribe, so repeated subscribe calls never
 * stack handlers.
 */
using System.Linq;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Messenger;
using Velsara.Common.Extensions;
using ResourceStrings = Pohoda.Core;

namespace Pohoda.Core.ViewModels.Documents.ReceivedOrders
{
    public class ReceivedOrderListViewModel : DocumentListViewModelBase<ReceivedOrder, ReceivedOrderItem, ReceivedOrderAgendaFilterModel>
    {
        /// <summary>
        /// Null while unsubscribed; a non-null value means the invoice-binding handler is active.
        /// </summary>
        protected MvxSubscriptionToken OnInvoiceWithReceivedOrderBindingChangedMessageSubscriptionToken;

        public override string Title => ResourceStrings.SharedStrings.ReceivedOrderListTitle;

        protected override void SubscribeMessageHandlers()
        {
            base.SubscribeMessageHandlers();

            OnInvoiceWithReceivedOrderBindingChangedMessageSubscriptionToken =
                OnInvoiceWithReceivedOrderBindingChangedMessageSubscriptionToken == null
                    ? this.Messenger.Subscribe<InvoiceWithReceivedOrderBindingChangedMessage<ReceivedOrder>>(OnInvoiceWithReceivedOrderBindingChanged)
                    : OnInvoiceWithReceivedOrderBindingChangedMessageSubscriptionToken;
        }

        protected override void UnsubscribeMessageHandlers()
        {
            OnInvoiceWithReceivedOrderBindingChangedMessageSubscriptionToken?.Dispose();
            // Clearing the token lets the next SubscribeMessageHandlers call create a fresh
            // subscription.
            OnInvoiceWithReceivedOrderBindingChangedMessageSubscriptionToken = null;
            base.UnsubscribeMessageHandlers();
        }

        /// <summary>
        /// If user received order is binded/unbined to invoice, we must reload data according to computed fields
        /// </summary>
        /// <param name="message"></param>
        private void OnInvoiceWithReceivedOrderBindingChanged(InvoiceWithReceivedOrderBindingChangedMessage<ReceivedOrder> message)
        {
            // Only change and delete actions matter; an order not in Items is ignored, and for a
            // match its additional data is recomputed without awaiting the task.
            if (message.Action.In(ItemActionEnum.CHANGE, ItemActionEnum.DELETE))
            {
                var model = this.Items.FirstOrDefault(x => x.Guid == message.Item.Guid);

                if (model == null)
                    return;

                _ = DocumentService.ComputeAdditionalDataAfterLoadingAsync(model);
            }
        }
    }
}
