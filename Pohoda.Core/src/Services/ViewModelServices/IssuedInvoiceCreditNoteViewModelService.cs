/*
 * Specializes the issued invoice view-model base for credit notes with corrective tax document
 * items, adding no members.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class IssuedInvoiceCreditNoteViewModelService : IssuedInvoiceViewModelServiceBase<IssuedInvoiceCreditNote, IssuedInvoiceCorrectiveTaxDocumentItem>
    {
    }
}
