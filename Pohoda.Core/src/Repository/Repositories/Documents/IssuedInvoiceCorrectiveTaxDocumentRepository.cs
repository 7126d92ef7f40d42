namespace Pohoda.Core.Repository.Repositories.Documents
{
    using System.Linq;

    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.DocumentItems;

    using SQLite;

    using Velsara.Common.Constants.Enums;

    public class IssuedInvoiceCorrectiveTaxDocumentRepository : IssuedInvoiceRepositoryBase<IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
        /// <summary>
        /// Narrows the shared invoice table to the corrective tax document type. Every query built on
        /// GetQuery inherits this filter.
        /// </summary>
        public override TableQuery<IssuedInvoiceCorrectiveTaxDocument> GetQuery()
        {
            return base.GetQuery().Where(x => x.InvoiceType == InvoiceTypeEnum.IssuedInvoiceCorrectiveTaxDocument);
        }
    }
}
