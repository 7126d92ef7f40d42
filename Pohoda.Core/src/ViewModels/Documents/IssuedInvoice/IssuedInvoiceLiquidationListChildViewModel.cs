/*
 * Binds the generic liquidation list to issued invoices with their items, numerical series,
 * factory and liquidation view model; all behaviour comes from the base class.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    public class IssuedInvoiceLiquidationListChildViewModel : DocumentLiquidationListChildViewModel<DataModels.Documents.IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceLiquidation,
        IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceFactory , IssuedInvoiceItemViewModel, IssuedInvoiceLiquidationViewModel>
    {
    }
}
