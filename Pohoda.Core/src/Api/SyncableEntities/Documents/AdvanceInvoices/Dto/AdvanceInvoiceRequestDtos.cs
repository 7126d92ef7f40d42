/*
 * Advance invoice request DTOs. Most are empty subclasses that bind the generic sync requests to
 * routes, and one custom GET carries filter fields for advance invoices not yet applied.
 */
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoices.Dto
{
    #region Get requests

    /// <summary>
    /// The delete request below uses this same path.
    /// </summary>
    [Route("/advanceinvoice/{Guid}")]
    public class GetAdvanceInvoiceRequestDto : GetEntityRequestDtoBase<AdvanceInvoice>
    {

    }

    [Route("/advanceinvoice/list")]
    public class GetAdvanceInvoiceListByGuidsRequestDto : GetEntityListByGuidsRequestDtoBase<AdvanceInvoice>
    {

    }

    [Route("/advanceinvoice")]
    public class GetModifiedAdvanceInvoiceListRequestDto : GetModifiedEntityListRequestDtoBase<AdvanceInvoice>
    {

    }

    [Route("/advanceinvoice/deleted")]
    public class GetDeletedAdvanceInvoiceListRequestDto : GetDeletedEntityListRequestDtoBase
    {

    }

    [Route("advanceinvoice/nonappliedadvanceinvoice")]
    public class GetNonAppliedAdvanceInvoiceListRequestDto : IReturn<List<AdvanceInvoice>>, IGet
    {
        /// <summary>
        /// Nullable, so the filter can be sent without a business partner.
        /// </summary>
        public Guid? BusinessPartnerGuid { get; set; }

        /// <summary>
        /// Required: a plain Guid, unlike the optional partner filter above.
        /// </summary>
        public Guid CurrencyGuid { get; set; }
    }

    #endregion

    #region Put requests

    [Route("/advanceinvoice")]
    public class PutAdvanceInvoiceRequestDto : PutEntityRequestDtoBase<AdvanceInvoice>
    {

    }

    #endregion

    #region Delete requests

    [Route("/advanceinvoice/{Guid}")]
    public class DeleteAdvanceInvoiceRequestDto : DeleteEntityRequestDtoBase
    {

    }

    #endregion
}
