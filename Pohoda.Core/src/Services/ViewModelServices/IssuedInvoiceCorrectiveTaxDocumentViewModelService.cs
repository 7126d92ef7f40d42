/*
 * Specializes the issued invoice view-model base for corrective tax documents and their items,
 * adding no members.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class IssuedInvoiceCorrectiveTaxDocumentViewModelService : IssuedInvoiceViewModelServiceBase<IssuedInvoiceCorrectiveTaxDocument,
        IssuedInvoiceCorrectiveTaxDocumentItem>
    {
    }
}
