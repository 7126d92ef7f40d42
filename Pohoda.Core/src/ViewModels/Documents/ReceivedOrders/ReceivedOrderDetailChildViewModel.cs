/*
 * Tailors the shared detail child for received orders: it shows the received-document section,
 * titles the end date as the order delivery end date, and offers commands that clear the parent
 * data's from and to dates. Date editability follows the parent's edit mode.
 */
using System.ComponentModel;
using MvvmCross.Commands;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.ReceivedOrders
{
    public class ReceivedOrderDetailChildViewModel : DocumentDetailViewChildModelBase<ReceivedOrder, ReceivedOrderItem, ReceivedOrderViewModel, ReceivedOrderNumericalSeries, ReceivedOrderFactory, ReceivedOrderItemViewModel>
    {
        public override bool IsReceivedDocumentVisible => true;

        public string DateToTitle => SharedStrings.OrderDeliverEndDate;

        public bool IsDateFromToEditable => Parent.IsInEditMode;

        /// <summary>
        /// Each read builds a new command, and the command does nothing when the parent has no data
        /// loaded.
        /// </summary>
        public MvxCommand ClearDateFromCommand => new MvxCommand(() =>
        {
            if (Parent.Data != null)
                Parent.Data.DateFrom = null;
        });

        public MvxCommand ClearDateToCommand => new MvxCommand(() =>
        {
            if (Parent.Data != null)
                Parent.Data.DateTo = null;
        });

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);
            // Re-announced so bound date fields unlock or lock as the parent enters or leaves edit
            // mode.
            if (args.PropertyName == nameof(Parent.IsInEditMode))
                RaisePropertyChanged(nameof(IsDateFromToEditable));
        }
    }
}
