/*
 * Makes reverse charge on an invoice editable only when the base allows it and the parent invoice
 * has no liquidation. It re-raises that property whenever the parent's HasLiquidation changes, so
 * bound views pick up the new state.
 */
using System.ComponentModel;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Services;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.ViewModels.Documents;

namespace Pohoda.Core.ViewModels.Documents.Invoice
{
	public class InvoiceDetailChildViewModel : AccountableDocumentDetailChildViewModelBase<Pohoda.Core.DataModels.Documents.Invoice, InvoiceItem, InvoiceViewModel, InvoiceNumericalSerie, InvoiceFactory, InvoiceItemViewModel>
	{
		public override bool IsReverseChargeEditable
		{
			get { return base.IsReverseChargeEditable && !Parent.HasLiquidation; }
		}

		public InvoiceDetailChildViewModel(InvoiceViewModel parent) : base(parent)
		{
		}

		public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
		{
			base.OnParentViewModelPropertyChanged(args);

			// Without this forwarding, the reverse-charge field's enabled state would stay stale
			// after a liquidation is added or removed.
			if (args.PropertyName == nameof(Parent.HasLiquidation))
			{
				RaisePropertyChanged(nameof(IsReverseChargeEditable));
			}
		}
	}
}
