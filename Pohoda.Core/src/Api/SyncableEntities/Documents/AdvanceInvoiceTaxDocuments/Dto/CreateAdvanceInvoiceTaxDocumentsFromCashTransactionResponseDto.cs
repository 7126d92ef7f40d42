/*
 * Response of the create-from-cash-transaction request: the created advance invoice tax documents
 * plus an additional info list. The suppression covers the list never being added to in code,
 * since it is only set as a whole.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoiceTaxDocuments.Dto
{
    [SuppressMessage("ReSharper", "CollectionNeverUpdated.Global")]
    public class CreateAdvanceInvoiceTaxDocumentsFromCashTransactionResponseDto
    {
        public List<AdvanceInvoiceTaxDocument> AdvanceInvoiceTaxDocuments { get; set; }

        public AdditionalInfoListDto AdditionalInfoList { get; set; }
    }
}
