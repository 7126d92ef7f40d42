/*
 * Supplies the received-invoice liquidation list with its per-row editability rule by delegating
 * to the IsLiquidationEditable extension. All other behaviour comes from the generic liquidation
 * list base, closed over the received-invoice types.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Extensions.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;

namespace Pohoda.Core.ViewModels.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceLiquidationListChildViewModel : DocumentLiquidationListChildViewModel<
        DataModels.Documents.ReceivedInvoice, ReceivedInvoiceItem, DataModels.Liquidations.ReceivedInvoiceLiquidation,
        ReceivedInvoiceViewModel, ReceivedInvoiceNumericalSerie, ReceivedInvoiceFactory, ReceivedInvoiceItemViewModel,
        ReceivedInvoiceLiquidationViewModel>
    {
        /// <summary>
        /// Decides for each liquidation row whether the user may edit it.
        /// </summary>
        protected override bool IsLiquidationEditable(DataModels.Liquidations.ReceivedInvoiceLiquidation receivedInvoiceLiquidation)
            => receivedInvoiceLiquidation.IsLiquidationEditable();
    }
}
