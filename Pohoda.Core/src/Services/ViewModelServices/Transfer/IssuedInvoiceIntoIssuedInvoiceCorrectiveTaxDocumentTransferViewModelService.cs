/*
 * Binds the generic transfer from issued invoices to corrective tax documents, their items,
 * liquidations and view model. It finds the corrective documents created from an invoice by
 * loading the relation records for the invoice and keeping those that name a target document. It
 * then loads the documents with those ids.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
    public class IssuedInvoiceIntoIssuedInvoiceCorrectiveTaxDocumentTransferViewModelService :
        IssuedInvoiceIntoIssuedInvoiceCorrectiveTaxDocumentTransferViewModelServiceBase<
            IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentLiquidation, IssuedInvoiceCorrectiveTaxDocumentViewModel>
    {
        protected override async Task<List<IssuedInvoiceCorrectiveTaxDocument>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId)
        {
            var issuedInvoiceCorrectiveTaxDocumentService = Mvx.IoCProvider.Resolve<IssuedInvoiceCorrectiveTaxDocumentService>();

            var relationInfos = await issuedInvoiceCorrectiveTaxDocumentService.LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<IssuedInvoice, IssuedInvoiceItem>(sourceDocumentId, CancellationToken.None);

            // A null relation list becomes an empty id list, and relations without a target id are
            // skipped.
            var ids = relationInfos?.Where(x => x.TargetDocumentId.HasValue).Select(x => x.TargetDocumentId.Value).ToList() ?? new List<Guid>();

            return await issuedInvoiceCorrectiveTaxDocumentService.GetEntityListAsync(ids, CancellationToken.None);
        }
    }
}
