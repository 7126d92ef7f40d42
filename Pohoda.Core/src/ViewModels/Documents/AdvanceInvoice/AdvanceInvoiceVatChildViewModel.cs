/*
 * VAT section of an advance invoice. All behaviour comes from the base class, specialised with the
 * advance invoice types, numerical series and factory.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceVatChildViewModel : DocumentVatChildViewModelBase<DataModels.Documents.AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceViewModel, AdvanceInvoiceNumericalSerie,
        AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel>
    {
    }
}
