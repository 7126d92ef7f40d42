/*
 * View model for the detail section of a cash transaction. It hides the Ks and Vs fields, always
 * shows the received-document field, and lets reverse charge be edited only while the parent has
 * no liquidating items. It watches the parent's property changes to keep that rule in force, both
 * in the UI and in the data. Rounding info is refreshed only when the payment date changes.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataFactory;
using Pohoda.Core.ViewModels.Messaging;
using System.ComponentModel;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions
{
    public class CashTransactionDetailChildViewModel<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> :
        AccountableDocumentDetailChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
        where TParentDocumentViewModel : CashTransactionViewModel<TDocument, TDocumentItem, TParentDocumentViewModel, TDocumentFactory, TDocumentItemViewModel, TNumericalSeries>, new()
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : CashTransactionFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : CashTransactionItemViewModel<TDocument, TDocumentItem, TDocumentFactory>, new()
    {
        /// <summary>
        /// Fixed overrides that keep the Ks and Vs inputs hidden for every cash transaction type
        /// built on this class.
        /// </summary>
        public override bool ShowKs => false;
        public override bool ShowVs => false;
        public override bool IsReverseChargeEditable => base.IsReverseChargeEditable && !Parent.HasLiquidatingItems; //we cannot have liquidating items with reverse charge enabled
        public override bool IsReceivedDocumentVisible => true; 

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            // The base handling runs first, so whatever it does for this property name happens
            // before the reverse-charge logic below.
            base.OnParentViewModelPropertyChanged(args);
            if (args.PropertyName == nameof(Parent.HasLiquidatingItems))
            {
                // IsReverseChargeEditable is derived from Parent.HasLiquidatingItems and raises no
                // notification of its own, so bindings re-read it only because of this call.
                RaisePropertyChanged(nameof(IsReverseChargeEditable));
                if (Parent.HasLiquidatingItems)
                {
                    // Clears a reverse charge that was set before liquidating items appeared, so
                    // the data never keeps a value the editor now disallows. The flag is not
                    // restored when the items are removed.
                    Parent.Data.ReverseCharge = false;
                }
            }
        }

        /// <summary>
        /// Only a ParentDataChanged message whose Property equals "DatePayment" (ordinal,
        /// case-sensitive) returns true. Changes to any other parent property leave the rounding
        /// info as it is.
        /// </summary>
        protected override bool ShouldSetRoundingInfoOnDataChange(Messaging.AppMessages.ParentDataChanged e) => e.Property == "DatePayment";
    }
}
