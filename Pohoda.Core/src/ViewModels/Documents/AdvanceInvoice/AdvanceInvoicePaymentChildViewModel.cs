/*
 * Payment section of an advance invoice, implemented entirely by its base. The generic arguments
 * tie it to advance invoice liquidations and AdvanceInvoiceLiquidationViewModel.
 */
namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    public class AdvanceInvoicePaymentChildViewModel : DocumentWithLiquidationPaymentChildViewModelBase<DataModels.Documents.AdvanceInvoice, DataModels.DocumentItems.AdvanceInvoiceItem, AdvanceInvoiceViewModel, DataModels.NumericalSeries.AdvanceInvoiceNumericalSerie,
        DataFactory.AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel, DataModels.Liquidations.AdvanceInvoiceLiquidation, AdvanceInvoiceLiquidationViewModel>
    {
    }
}
