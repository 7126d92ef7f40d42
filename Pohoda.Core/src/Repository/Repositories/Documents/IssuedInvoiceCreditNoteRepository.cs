namespace Pohoda.Core.Repository.Repositories.Documents
{
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.DocumentItems;
    using SQLite;

    using Velsara.Common.Constants.Enums;

    public class IssuedInvoiceCreditNoteRepository : IssuedInvoiceRepositoryBase<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        /// <summary>
        /// Keeps only credit note rows of the shared table. Derived queries inherit this filter.
        /// </summary>
        public override TableQuery<IssuedInvoiceCreditNote> GetQuery()
        {
            return base.GetQuery().Where(x => x.InvoiceType == InvoiceTypeEnum.IssuedInvoiceCreditNote);
        }
    }
}
