/*
 * Concrete issued corrective tax document service that closes the generic base over the corrective
 * tax document, its repository, its liquidation and its liquidation repository. All of its
 * behaviour, including liquidation status and the related-number lookup, comes from the base.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;
using Pohoda.Core.Extensions;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedInvoiceCorrectiveTaxDocumentService
        : IssuedInvoiceCorrectiveTaxDocumentServiceBase
        <
            IssuedInvoiceCorrectiveTaxDocument,
            IssuedInvoiceCorrectiveTaxDocumentRepository,
            IssuedInvoiceCorrectiveTaxDocumentLiquidation, 
            InvoiceCorrectiveTaxDocumentLiquidationRepository
        >
    {
        
    }
}
