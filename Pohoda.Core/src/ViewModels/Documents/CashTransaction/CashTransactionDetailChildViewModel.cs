/*
 * Adjusts the detail panel of a cash transaction: the KS and VS fields are hidden, the
 * received-document field is shown, and reverse charge stays editable only while the parent has no
 * liquidating items. When the parent reports a change of HasLiquidatingItems, the panel
 * re-announces IsReverseChargeEditable and, if liquidating items now exist, clears the
 * reverse-charge flag on the document data.
 */
using System.ComponentModel;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataFactory;
using CashTransactionDocument = Pohoda.Core.DataModels.Documents.CashTransaction;

namespace Pohoda.Core.ViewModels.Documents.CashTransaction
{
    public class CashTransactionDetailChildViewModel : AccountableDocumentDetailChildViewModelBase<CashTransactionDocument
        , CashTransactionItem
        , CashTransactionViewModel
        , CashTransactionNumericalSerie
        , CashTransactionFactory
        , CashTransactionItemViewModel>
    {
        public override bool ShowKs => false;

        public override bool ShowVs => false;

        /// <summary>
        /// Re-evaluated whenever the parent raises HasLiquidatingItems, through
        /// OnParentViewModelPropertyChanged below.
        /// </summary>
        public override bool IsReverseChargeEditable => base.IsReverseChargeEditable && !Parent.HasLiquidatingItems; 

        public override bool IsReceivedDocumentVisible => true;

        public CashTransactionDetailChildViewModel(CashTransactionViewModel parent) : base(parent)
        {
        }

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            if (args.PropertyName == nameof(CashTransactionViewModel.HasLiquidatingItems))
            {
                RaisePropertyChanged(nameof(IsReverseChargeEditable));
                if (Parent.HasLiquidatingItems)
                {
                    // RC not available when in liquidation
                    Parent.Data.ReverseCharge = false;
                }
            }
        }
    }
}
