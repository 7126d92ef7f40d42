/*
 * Shared base for cash transaction repositories. It ties a cash transaction type and its item type
 * to the accountable-document base, with CashTransactionAgendaFilterModel as the filter model.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.DocumentItems;
    using Pohoda.Core.Filters.AgendaFilterModels;

    public class CashTransactionRepositoryBase<TDocument, TDocumentItem> : AccountableDocumentRepositoryBase<TDocument, CashTransactionAgendaFilterModel>
        where TDocument : CashTransaction<TDocumentItem>, new()
        where TDocumentItem : CashTransactionItem, new()
    {
    }
}
