/*
 * Makes an issued invoice's reverse-charge setting read-only whenever the parent document has a
 * liquidation, and keeps that flag current by re-announcing it each time the parent reports a
 * change to HasLiquidation.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using System.ComponentModel;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    public class IssuedInvoiceDetailChildViewModel : IssuedInvoiceDetailChildViewModelBase<DataModels.Documents.IssuedInvoice,
        IssuedInvoiceItem, IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceFactory,
        IssuedInvoiceItemViewModel, IssuedInvoiceLiquidationViewModel, IssuedInvoiceLiquidation>
    {
        /// <summary>
        /// Both conditions must hold: whatever the base class allows, and the parent having no
        /// liquidation. A base value of true is still overridden to false once a liquidation
        /// exists.
        /// </summary>
        public override bool IsReverseChargeEditable => base.IsReverseChargeEditable && !Parent.HasLiquidation;

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);
            // The flag is computed from the parent and not stored, so bound views only re-read it
            // when told; without this notification the field would stay editable or locked after a
            // liquidation is added or removed.
            if (args.PropertyName == nameof(Parent.HasLiquidation))
            {
                RaisePropertyChanged(nameof(IsReverseChargeEditable));
            }
        }
    }
}
