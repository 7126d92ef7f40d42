/*
 * Root list screen of advance invoices, reusing the base list with liquidations and the advance
 * invoice agenda filter. It supplies only the title.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    [RootViewModel]
    public class AdvanceInvoiceListViewModel : DocumentWithLiquidationListViewModelBase<DataModels.Documents.AdvanceInvoice,AdvanceInvoiceItem, AdvanceInvoiceAgendaFilterModel>
    {

        #region Public properties

        public override string Title => SharedStrings.AdvanceInvoiceTitle;

        #endregion
    }
}
