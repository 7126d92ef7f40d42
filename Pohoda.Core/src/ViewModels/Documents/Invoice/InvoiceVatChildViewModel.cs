/*
 * Binds the generic document VAT child view model to invoice types, items, numerical series and
 * factory; the constructor only forwards its invoice view model parent to the base.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.Invoice
{
    public class InvoiceVatChildViewModel : DocumentVatChildViewModelBase<DataModels.Documents.Invoice, InvoiceItem, InvoiceViewModel, InvoiceNumericalSerie, InvoiceFactory, InvoiceItemViewModel>
    {
        public InvoiceVatChildViewModel(InvoiceViewModel parent) : base(parent)
        {
        }

    }
}
