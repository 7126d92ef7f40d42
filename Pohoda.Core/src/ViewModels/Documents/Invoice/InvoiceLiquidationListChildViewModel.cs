/*
 * Supplies the invoice-specific type arguments for the liquidation list shown as a child of an
 * invoice view model, so that list works with invoice items, invoice liquidations and invoice
 * numerical series.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService;
using Pohoda.Core.Services;
using Pohoda.Core.ViewModels.Documents;

namespace Pohoda.Core.ViewModels.Documents.Invoice
{
	/// <summary>
	/// Binds the generic liquidation list to invoice types; all behavior comes from the base class.
	/// </summary>
	public class InvoiceLiquidationListChildViewModel : DocumentLiquidationListChildViewModel<
		Pohoda.Core.DataModels.Documents.Invoice,
		InvoiceItem,
		InvoiceLiquidation,
		InvoiceViewModel,
		InvoiceNumericalSerie,
		InvoiceFactory,
		InvoiceItemViewModel,
		InvoiceLiquidationViewModel>
	{
        /// <summary>
        /// The parent invoice view model goes straight to the base constructor; this class keeps no
        /// state of its own.
        /// </summary>
        public InvoiceLiquidationListChildViewModel(InvoiceViewModel parent) : base(parent)
        {
        }
    }
}
