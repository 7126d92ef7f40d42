/*
 * Adapts the shared document header for received orders: it hides the VAT payer flag, labels the
 * date as the entry date, and exposes the order status as a combo selection that marks unfinished
 * orders past their end date. Business partner editing is blocked once the order is finished or
 * partially finished. Replacing the parent data, or changing status or end date, re-announces the
 * derived values. Choosing a partner also updates the payment type.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.NumericalSeries;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.ReceivedOrders
{
    public class ReceivedOrderHeaderChildViewModel : DocumentHeaderChildViewModelBase<ReceivedOrder, ReceivedOrderItem, ReceivedOrderViewModel, ReceivedOrderNumericalSeries, ReceivedOrderFactory, ReceivedOrderItemViewModel>
    {
        public override bool ShowVatPayer => false;

        public override string DateLabelTitle => SharedStrings.EntryDate;

        private bool isBusinessPartnerError;
        /// <summary>
        /// Raises a change notice only when the new value differs from the stored one.
        /// </summary>
        public bool IsBusinessPartnerError
        {
            get => isBusinessPartnerError;
            set
            {
                if (isBusinessPartnerError == value)
                    return;

                isBusinessPartnerError = value;
                RaisePropertyChanged(nameof(IsBusinessPartnerError));
            }
        }

        public OrderStatusComboItem SelectedOrderStatus
        {
            get
            {
                if (Parent.Data == null)
                    return null;

                // Unfinished is split by end date, compared by date only: a DateTo of yesterday or
                // earlier returns the overdue item, while a DateTo of today, or none, returns the
                // plain unfinished item. Other statuses are matched in the list by DocumentStatus
                // and give null if absent.
                if (Parent.Data.OrderStatus == OrderStatusEnum.Unfinished)
                {
                    if (Parent.Data.DateTo.HasValue && Parent.Data.DateTo.Value.Date < System.DateTime.Today)
                        return OrderStatusComboItem.UnfinishedAfterEndDate;

                    return OrderStatusComboItem.Unfinished;
                }

                return this.OrderStatusList.FirstOrDefault(i => i.DocumentStatus == this.Parent.Data?.OrderStatus);
            }

            set
            {
                // Parent.Data and value are dereferenced here, so both must be non-null; only the
                // chosen item's DocumentStatus is written to the order.
                Parent.Data.OrderStatus = value.DocumentStatus;
                RaisePropertyChanged(nameof(SelectedOrderStatus));
            }
        }

        public List<OrderStatusComboItem> OrderStatusList => OrderStatusComboItem.Values;

        public override bool IsBusinessPartnerEditable => base.IsBusinessPartnerEditable && !IsOrderFinishedOrPartiallyFinished;

        /// <summary>
        /// True only when the parent and its data exist and the status is Finished or
        /// PartiallyFinished; a missing parent or data gives false.
        /// </summary>
        protected bool IsOrderFinishedOrPartiallyFinished => Parent?.Data?.OrderStatus.In(new[] { OrderStatusEnum.Finished, OrderStatusEnum.PartiallyFinished }) == true;

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Both editability flags depend on the finished state, so they are re-announced
            // together whenever that flag is announced.
            if (args.PropertyName == nameof(IsOrderFinishedOrPartiallyFinished))
            {
                RaisePropertyChanged(nameof(IsBusinessPartnerEditable));
                RaisePropertyChanged(nameof(IsBusinessPartnerDeleteable));
            }
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);
            // New data may carry a different status and end date, so the status selection and the
            // finished flag are re-announced after the base handling.
            RaisePropertyChanged(nameof(SelectedOrderStatus));
            RaisePropertyChanged(nameof(IsOrderFinishedOrPartiallyFinished));
        }

        public override void HandleDataChange(ParentDataChanged e)
        {
            base.HandleDataChange(e);

            // DateTo is included because it decides between the overdue and the plain unfinished
            // item.
            if (e.Property.In(nameof(ReceivedOrder.OrderStatus), nameof(ReceivedOrder.DateTo)))
                RaisePropertyChanged(nameof(SelectedOrderStatus));
            if (e.Property == nameof(ReceivedOrder.OrderStatus))
                RaisePropertyChanged(nameof(IsOrderFinishedOrPartiallyFinished));
        }

        public override async Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
        {
            // The base applies the partner first, so the payment type is derived from the partner
            // afterwards.
            await base.OnBusinessPartnerChanged(businessPartner);
            UpdatePaymentTypeByBusinessPartner(businessPartner);
        }
    }
}
