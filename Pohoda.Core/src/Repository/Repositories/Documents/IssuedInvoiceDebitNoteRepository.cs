/*
 * Reads issued debit notes by narrowing GetQuery to InvoiceType IssuedInvoiceDebitNote; their
 * items use the corrective tax document item type.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.DocumentItems;
    using SQLite;

    using Velsara.Common.Constants.Enums;

    public class IssuedInvoiceDebitNoteRepository : IssuedInvoiceRepositoryBase<IssuedInvoiceDebitNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        public override TableQuery<IssuedInvoiceDebitNote> GetQuery()
        {
            return base.GetQuery().Where(x => x.InvoiceType == InvoiceTypeEnum.IssuedInvoiceDebitNote);
        }
    }
}
