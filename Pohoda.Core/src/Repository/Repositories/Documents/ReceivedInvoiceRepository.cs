/*
 * Binds the accountable document repository base to received invoices and their agenda filter
 * model, adding nothing to the inherited behaviour.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Repository.Repositories.Documents
{
    public class ReceivedInvoiceRepository : AccountableDocumentRepositoryBase<ReceivedInvoice, ReceivedInvoiceAgendaFilterModel>
    {
        #region Constructors
        public ReceivedInvoiceRepository() { }
        #endregion
    }
}
