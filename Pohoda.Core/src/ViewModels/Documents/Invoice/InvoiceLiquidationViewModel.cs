/*
 * Provides the invoice liquidation view model, which only supplies the shared document-liquidation
 * detail title to the base liquidation behaviour.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService;

namespace Pohoda.Core.ViewModels.Documents.Invoice
{
	public class InvoiceLiquidationViewModel : DocumentLiquidationViewModelBase<
		DataModels.Documents.Invoice,
		InvoiceItem,
		InvoiceLiquidation>
	{
		public override string Title => SharedStrings.DocumentLiquidationDetail;
	}
}
