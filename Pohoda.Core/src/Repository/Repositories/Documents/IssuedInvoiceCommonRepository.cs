/*
 * Looks up the document type of an issued invoice by Guid.
 */
namespace Pohoda.Core.Repository.Repositories.Documents
{
    using System;

    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.DocumentItems;

    using Velsara.Common.Constants.Enums;

    public class IssuedInvoiceCommonRepository : IssuedInvoiceRepositoryBase<IssuedInvoiceBase<IssuedInvoiceItemBase>, IssuedInvoiceItemBase>
    {
        public DocumentTypeEnum GetInvoiceTypeByGuid(Guid invoiceGuid)
        {
            // The Guid must match a row from GetQuery. Otherwise FirstOrDefault gives null, and
            // reading DocumentType throws NullReferenceException.
            return GetQuery().FirstOrDefault(x => x.Guid == invoiceGuid).DocumentType;
        }
    }
}
