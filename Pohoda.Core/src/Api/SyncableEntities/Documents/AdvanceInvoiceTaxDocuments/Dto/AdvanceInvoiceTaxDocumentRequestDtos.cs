/*
 * Request DTOs for advance invoice tax documents. Most are empty subclasses of the generic sync
 * bases that only bind get, list-by-guids, modified-list, deleted-list, put and delete to routes.
 * Two custom GET requests each carry a single Guid.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pohoda.Core.Api.Core.SynchronizationInfo;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoiceTaxDocuments.Dto
{
    #region Get requests
    /// <summary>
    /// The delete request below shares this path, and ServiceStack fills {Guid} from the property
    /// of that name.
    /// </summary>
    [Route("/advanceinvoicetaxdocument/{Guid}")]
    public class GetAdvanceInvoiceTaxDocumentRequestDto : GetEntityRequestDtoBase<AdvanceInvoiceTaxDocument>
    {
    }

    [Route("/advanceinvoicetaxdocument/list")]
    public class GetAdvanceInvoiceTaxDocumentListByGuidsRequestDto : GetEntityListByGuidsRequestDtoBase<AdvanceInvoiceTaxDocument>
    {
    }

    /// <summary>
    /// The put request below uses this same path.
    /// </summary>
    [Route("/advanceinvoicetaxdocument")]
    public class GetModifiedAdvanceInvoiceTaxDocumentListRequestDto : GetModifiedEntityListRequestDtoBase<AdvanceInvoiceTaxDocument>
    {
    }

    [Route("/advanceinvoicetaxdocument/deleted")]
    public class GetDeletedAdvanceInvoiceTaxDocumentListRequestDto : GetDeletedEntityListRequestDtoBase
    {
    }
    #endregion

    #region Put requests

    [Route("/advanceinvoicetaxdocument")]
    public class PutAdvanceInvoiceTaxDocumentRequestDto : PutEntityRequestDtoBase<AdvanceInvoiceTaxDocument>
    {
    }

    #endregion

    #region Delete requests

    [Route("/advanceinvoicetaxdocument/{Guid}")]
    public class DeleteAdvanceInvoiceTaxDocumentRequestDto : DeleteEntityRequestDtoBase
    {
    }

    #endregion

    #region Custom actions

    /// <summary>
    /// Creates Concept AdvanceInvoiceTaxDocument from existing advance invoice
    /// </summary>
    [Route("/advanceinvoicetaxdocument/concept")]
    public class CreateAdvanceInvoiceTaxDocumentConceptForAdvanceInvoiceTransferRequestDto : IReturn<AdvanceInvoiceTaxDocument>, IGet
    {
        /// <summary>
        /// This property is not in the route, so a GET sends it as a query string value.
        /// </summary>
        public Guid Guid { get; set; }
    }

    /// <summary>
    /// {guid} binds to the Guid property below because ServiceStack matches route variables without
    /// regard to case.
    /// </summary>
    [Route("AdvanceInvoiceTaxDocument/CreateFromCashTransaction/{guid}")]
    public class CreateAdvanceInvoiceTaxDocumentFromCashTransactionRequestDto : IReturn<CreateAdvanceInvoiceTaxDocumentsFromCashTransactionResponseDto>, IGet
    {
        public Guid Guid { get; set; }
    }

    #endregion
}
